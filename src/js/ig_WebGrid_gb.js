// Header drags: loaded with OutlookGroupBy or column moving. A header dropped on another
// moves its column; dropped on the group-by box it groups by its column; a group-by box item dragged out ungroups.

// Prepares a drag from a column header or a group-by box item. It begins only once the mouse moved a few pixels, so that a
// click still sorts or selects; ColumnDrag may stop it then.
function igtbl_headerMoveStart(g, evt, el)
{
	var type = igtbl_idType(g, el.id), band = type == "c" || type == "cg" ? parseInt(igtbl_idPath(g, el.id), 10) : -1;
	var groupBy = g.GridProps[29] == 2, moving = band >= 0 && /^[23]$/.test((g.Bands[band] || g.Bands[0])[39]);
	if (!(type == "c" && (moving || groupBy)) && !(type == "cg" && groupBy))
		return;
	var x0 = evt.clientX, y0 = evt.clientY, drag = { pending: true }, ghost = null;
	drag.move = function (e)
	{
		if (drag.pending)
		{
			if (Math.abs(e.clientX - x0) + Math.abs(e.clientY - y0) < 4)
				return;
			if (igtbl_fireEvent(g, 34, el.id, null))
			{
				g.Drag = null;
				return;
			}
			drag.pending = false;
			ghost = document.createElement("div");
			ghost.className = el.className;
			ghost.appendChild(document.createTextNode(el.textContent || el.innerText));
			ghost.style.cssText = "position:fixed;z-index:10000;pointer-events:none;opacity:0.7;border:1px solid;background:buttonface;padding:2px;";
			document.body.appendChild(ghost);
		}
		ghost.style.left = (e.clientX + 8) + "px";
		ghost.style.top = (e.clientY + 8) + "px";
		igtbl_showDropArrows(g, igtbl_dropTarget(g, el, e, moving, groupBy));
	};
	drag.end = function (e)
	{
		if (drag.pending)
			return;
		ghost.parentNode.removeChild(ghost);
		igtbl_showDropArrows(g, null);
		var t = igtbl_dropTarget(g, el, e, moving, groupBy), bc = igtbl_idPath(g, el.id);
		if (t && t.th)
			igtbl_moveColumn(g, el, t.th, t.after);
		else if (t)
		{
			igtbl_recordChange(g, "ColumnGroup", bc, igtbl_encode((t.group ? "group:" : "ungroup:") + bc.replace("_", ":")));
			igtbl_needPostBack(g);
		}
	};
	igtbl_startDrag(g, evt, drag);
}

// Where a header drag would land: { group } on the group-by box, { ungroup } for a group-by box item outside it, or
// { th, after } on another header of the same header row when the band moves columns; null for nowhere.
function igtbl_dropTarget(g, el, e, moving, groupBy)
{
	var target = igtbl_srcElement(e), box = document.getElementById(g.Id + "_groupBox");
	var inBox = box && box.contains(target);
	if (igtbl_idType(g, el.id) == "cg")
		return inBox ? null : { ungroup: true };
	if (inBox)
		return groupBy ? { group: true, el: box } : null;
	var th = igtbl_getHeaderFromElement(g, target);
	if (!moving || !th || th == el || th.parentNode != el.parentNode)
		return null;
	var r = th.getBoundingClientRect();
	return { th: th, after: e.clientX > r.left + r.width / 2 };
}

// Shows the drop arrows above (G_pimgDn) and below (G_pimgUp) where a header drag would land, or hides them.
function igtbl_showDropArrows(g, t)
{
	var up = document.getElementById(g.Id + "_pimgUp"), dn = document.getElementById(g.Id + "_pimgDn");
	if (!up || !dn)
		return;
	if (!t || t.ungroup)
	{
		up.style.display = dn.style.display = "none";
		return;
	}
	var r = (t.th || t.el).getBoundingClientRect(), x = t.th && t.after ? r.right : r.left;
	up.style.position = dn.style.position = "fixed";
	up.style.left = dn.style.left = (x - 5) + "px";
	dn.style.top = (r.top - 12) + "px";
	up.style.top = r.bottom + "px";
	up.style.display = dn.style.display = "";
}

// Moves a header's column before or after another one's, between BeforeColumnMove and AfterColumnMove: in the page when
// the band moves columns on the client, where ColumnMove records its new index; on the server (submitted) otherwise.
function igtbl_moveColumn(g, th, target, after)
{
	var bc = igtbl_idPath(g, th.id).split("_"), band = parseInt(bc[0], 10), from = parseInt(bc[1], 10);
	var to = parseInt(igtbl_idPath(g, target.id).split("_")[1], 10), order = [];
	while (order.length < g.Columns[band].length)
		order.push(order.length);
	order.splice(from, 1);
	var q = order.indexOf(to) + (after ? 1 : 0);
	if (from == q || igtbl_fireEvent(g, 17, th.id))
		return;
	order.splice(q, 0, from);
	igtbl_recordChange(g, "ColumnMove", band + "_" + from, q);
	if ((g.Bands[band] || g.Bands[0])[39] == 2)
	{
		igtbl_moveCells(g, band, from, to, after);
		igtbl_renewPaths(g, function () { igtbl_renumberColumns(g, band, order); });
	}
	else
		igtbl_needPostBack(g);
	igtbl_fireEvent(g, 1, th.id);
}

// The header, footer and data rows of every table of a band.
function igtbl_bandRows(g, band)
{
	var tables = igtbl_bandTables(g, band), rows = [], i, j;
	for (i = 0; i < tables.length; i++)
	{
		var t = tables[i];
		if (t.tHead && t.tHead.rows.length)
			rows.push(t.tHead.rows[t.tHead.rows.length - 1]);
		if (t.tFoot)
			for (j = 0; j < t.tFoot.rows.length; j++)
				rows.push(t.tFoot.rows[j]);
		for (j = 0; j < t.tBodies.length; j++)
			for (var k = 0; k < t.tBodies[j].rows.length; k++)
				if (/^(r|anr)$/.test(igtbl_idType(g, t.tBodies[j].rows[k].id)))
					rows.push(t.tBodies[j].rows[k]);
	}
	return rows;
}

// Moves the cells of a column before or after those of another, with their col elements, in the header, footer and data
// rows of every table of the band.
function igtbl_moveCells(g, band, from, to, after)
{
	var rows = igtbl_bandRows(g, band), pairs = [], moved = [], i;
	for (i = 0; i < rows.length; i++)
	{
		var a = igtbl_getCellByColumn(g, rows[i], from), b = igtbl_getCellByColumn(g, rows[i], to);
		if (a && b && a.parentNode == b.parentNode)
			pairs.push([a, b]);
	}
	for (i = 0; i < pairs.length; i++)
	{
		var cell = pairs[i][0], other = pairs[i][1], table = cell.parentNode;
		while (table.tagName != "TABLE")
			table = table.parentNode;
		var cols = table.firstElementChild && table.firstElementChild.tagName == "COLGROUP" ? table.firstElementChild.children : null;
		if (cols && moved.indexOf(table) < 0 && cols[cell.cellIndex] && cols[other.cellIndex])
		{
			moved.push(table);
			cols[0].parentNode.insertBefore(cols[cell.cellIndex], after ? cols[other.cellIndex].nextSibling : cols[other.cellIndex]);
		}
		cell.parentNode.insertBefore(cell, after ? other.nextSibling : other);
	}
	igtbl_layoutFixed(g);
}

// Numbers a band's columns in the page as the server does once it moved one: order holds the old numbers in their new
// order. The headers' columnNo, the number at the end of the ids of headers, footers, cells and group-by box items and of
// the cells' levels, the filter images' handlers, the column array, the sort keys and the filters follow: the client's
// and those the server rendered that the page has not read yet (Bands[62], XmlGridProps[14]).
function igtbl_renumberColumns(g, band, order)
{
	var keys = typeof igtbl_sortKeys == "function" ? igtbl_sortKeys(g, band) : [], cols = g.Columns[band].slice(), rows = igtbl_bandRows(g, band), i, f;
	var box = document.getElementById(g.Id + "_groupBox"), items = box ? box.querySelectorAll("[id^='" + g.Id + "_cg_" + band + "_']") : [];
	function renumber(s)
	{
		return s.replace(/\d+$/, function (c) { return order.indexOf(parseInt(c, 10)); });
	}
	function renumberId(id)
	{
		return igtbl_idPath(g, id).split("_")[0] == String(band) ? renumber(id) : id;
	}
	for (i = 0; i < items.length; i++)
		items[i].id = renumber(items[i].id);
	for (var key in g.Filters || {})
	{
		var t = document.getElementById(key), old = g.Filters[key], col;
		if (key != "band" + band && !(t && t.getAttribute("bandNo") == String(band)))
			continue;
		g.Filters[key] = {};
		for (col in old)
			g.Filters[key][order.indexOf(parseInt(col, 10))] = old[col];
	}
	for (i = 0, f = (g.Bands[band] || [])[62] || []; i < f.length; i++)
		f[i][0] = renumberId(f[i][0]);
	for (i = 0, f = g.XmlProps[14] || []; i < f.length; i++)
		if (f[i])
			f[i][1] = renumberId(f[i][1]);
	for (i = 0; i < order.length; i++)
		g.Columns[band][i] = cols[order[i]];
	for (i = 0; i < keys.length; i++)
		keys[i].col = order.indexOf(keys[i].col);
	for (i = 0; i < rows.length; i++)
		for (var cells = igtbl_rowCells(g, rows[i]), j = 0; j < cells.length; j++)
		{
			var c = cells[j], no = c.getAttribute("columnNo"), level = c.getAttribute("level");
			if (no != null)
				c.setAttribute("columnNo", renumber(no));
			if (/^(c|cg|f|rc|anc)$/.test(igtbl_idType(g, c.id)))
				c.id = renumber(c.id);
			if (level)
				c.setAttribute("level", renumber(level));
			for (var imgs = c.querySelectorAll("img[imgType=filter]"), k = 0; k < imgs.length; k++)
				imgs[k].setAttribute("onmouseup", imgs[k].getAttribute("onmouseup").replace(/"[^"]*"/, "\"" + c.id + "\""));
		}
}
