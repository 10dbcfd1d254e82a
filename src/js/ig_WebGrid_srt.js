// Sorting on the client: loaded when a band sorts OnClient. A header click reorders the
// rows of the band in the page; the next submit tells the server, which sorts its rows the same way.

// Sorts the rows of each table of a band by a column (added to the band's sort with add), numbers them by their new
// places, shows the sort image and records SortedColumns. The caller calls BeforeSortColumn and AfterSortColumn and
// submits when the server handles SortColumn.
function igtbl_sortColumnClient(g, th, band, col, add)
{
	var props = igtbl_colProps(g, band, col), ind = props[12] == 1 ? 2 : 1, keys = igtbl_sortKeys(g, band), i;
	for (i = keys.length - 1; i >= 0; i--)
		if (keys[i].col == col)
			keys[i].ind = ind;
		else if (!add && !igtbl_colProps(g, band, keys[i].col)[11])
		{
			igtbl_colProps(g, band, keys[i].col)[12] = 0;
			igtbl_setSortImage(g, band, keys[i].col, 0);
			keys.splice(i, 1);
		}
	for (i = 0; i < keys.length && keys[i].col != col; i++)
		;
	if (i == keys.length)
		keys.push({ col: col, ind: ind });
	props[12] = ind;
	igtbl_setSortImage(g, band, col, ind);
	igtbl_recordChange(g, "SortedColumns", band + "_" + col, igtbl_encode((add ? "false:" : "true:") + ind));

	var tables = igtbl_bandTables(g, band);
	igtbl_renewPaths(g, function ()
	{
		for (i = 0; i < tables.length; i++)
		{
			var items = igtbl_tableRows(g, [tables[i]]), paths = [], levels = [];
			if (items.length < 2)
				continue;
			var last = items[items.length - 1], next = (last.rh || last.row).nextSibling, parent = last.row.parentNode;
			for (var j = 0; j < items.length; j++)
			{
				items[j].index = j;
				items[j].values = [];
				paths.push(igtbl_idPath(g, items[j].row.id));
				levels.push(items[j].row.getAttribute("level"));
				for (var k = 0; k < keys.length; k++)
					items[j].values.push(igtbl_sortValue(g, band, keys[k].col, items[j].row));
			}
			items.sort(function (a, b)
			{
				for (var k = 0; k < keys.length; k++)
				{
					var c = igtbl_compareValues(a.values[k], b.values[k]);
					if (c)
						return keys[k].ind == 2 ? -c : c;
				}
				return a.index - b.index;
			});
			// The server sorts its rows before it reads what the page posts later, so each row takes the path of the place it
			// moved to.
			for (j = 0; j < items.length; j++)
			{
				var from = items[j].index, els = items[j].rh ? [items[j].row, items[j].rh] : [items[j].row];
				for (k = 0; k < els.length; k++)
				{
					parent.insertBefore(els[k], next);
					if (from != j)
						igtbl_renumber(g, els[k], paths[from], paths[j], levels[from], levels[j]);
				}
			}
		}
	});
	igtbl_layoutFixed(g);
}

// The sorted columns of a band, in order, with their sort indicators: at first those the server rendered (XmlGridProps[8]).
function igtbl_sortKeys(g, band)
{
	g.SortKeys = g.SortKeys || {};
	if (!g.SortKeys[band])
	{
		var ids = String(g.XmlProps[8] || "").split(";"), keys = g.SortKeys[band] = [];
		for (var i = 0; i < ids.length; i++)
		{
			var bc = ids[i] ? igtbl_idPath(g, ids[i]).split("_") : [], props = bc.length == 2 && bc[0] == band ? igtbl_colProps(g, band, bc[1]) : null;
			if (props && (props[12] == 1 || props[12] == 2))
				keys.push({ col: parseInt(bc[1], 10), ind: props[12] });
		}
	}
	return g.SortKeys[band];
}

// The value a row sorts by in a column: a number for numeric columns, a time for dates, else the text.
function igtbl_sortValue(g, band, col, row)
{
	var td = igtbl_getCellByColumn(g, row, col), v = td ? igtbl_cellValue(td) : "", type = igtbl_colProps(g, band, col)[8];
	if (v !== "" && /DateTime/.test(type) && !isNaN(Date.parse(v)))
		return Date.parse(v);
	return v;
}

// Shows the sort image of an indicator (1 ascending, 2 descending, 0 none) in every header of a band's column, before its
// filter and pin images.
function igtbl_setSortImage(g, band, col, ind)
{
	var ths = document.getElementById(g.Id + "_main").querySelectorAll("th[id='" + g.Id + "_c_" + band + "_" + col + "']");
	for (var i = 0; i < ths.length; i++)
	{
		var imgs = ths[i].getElementsByTagName("img"), img = null, before = null;
		for (var j = 0; j < imgs.length; j++)
			if (imgs[j].getAttribute("imgType") == "sort")
				img = imgs[j];
			else if (!before && /^(filter|fixed)$/.test(imgs[j].getAttribute("imgType")))
				before = imgs[j];
		if (!ind)
		{
			if (img)
				img.parentNode.removeChild(img);
			continue;
		}
		if (!img)
		{
			img = document.createElement("img");
			img.setAttribute("imgType", "sort");
			img.setAttribute("border", "0");
			img.width = img.height = 12;
			(before ? before.parentNode : ths[i].getElementsByTagName("nobr")[0] || ths[i]).insertBefore(img, before);
		}
		img.src = ind == 1 ? g.GridProps[40] : g.GridProps[41];
	}
}
