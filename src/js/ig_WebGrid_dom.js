// The grid's DOM helpers: event targets, and finding the rows, cells and headers of the rendered
// grid. Ids are the grid's Name, '_', a type and a path; Name holds no '_'.

// Returns the element an event happened on.
function igtbl_srcElement(evt)
{
	if (!evt)
		evt = window.event;
	var el = evt.target || evt.srcElement;
	if (el && el.nodeType == 3)
		el = el.parentNode;
	return el;
}

// Stops an event's default action and its bubbling; returns false for inline handlers (the shared script's helper,
// registered before the grid's files).
function igtbl_cancelEvent(evt)
{
	return ig_cancelEvent(evt);
}

// The type part of a grid element's id ("r", "rh", "anr", "nfr", "sgr", "l", "c", ...), or "".
function igtbl_idType(g, id)
{
	if (!id || id.indexOf(g.Id + "_") != 0)
		return "";
	var m = id.substr(g.Id.length + 1).match(/^[a-z]+/i);
	return m ? m[0] : "";
}

// The path part of a grid element's id, without its leading '_': "Grid1_r_0_1" gives "0_1".
function igtbl_idPath(g, id)
{
	var path = id.substr(g.Id.length + 1 + igtbl_idType(g, id).length);
	return path.charAt(0) == "_" ? path.substr(1) : path;
}

// The nearest element at or above el that fits test, not leaving the grid's frame.
function igtbl_climb(g, el, test)
{
	for (; el && el.nodeType == 1; el = el.parentNode)
	{
		if (test(el))
			return el;
		if (el.id == g.Id + "_main")
			return null;
	}
	return null;
}

// The row element (data, add-new or group row) at or above el; a non-fixed inner row stands for its row.
function igtbl_getRowFromElement(g, el)
{
	return igtbl_climb(g, el, function (e)
	{
		if (e.tagName != "TR")
			return false;
		var t = igtbl_idType(g, e.id);
		return t == "r" || t == "anr" || t == "sgr";
	});
}

// The band index of the table holding el.
function igtbl_bandNo(g, el)
{
	var t = igtbl_climb(g, el, function (e) { return e.tagName == "TABLE" && e.getAttribute("bandNo") != null; });
	return t ? parseInt(t.getAttribute("bandNo"), 10) : 0;
}

// The offset of the current page: rows of earlier pages that the server adds to a page-relative path.
function igtbl_pageOffset(g)
{
	var p = g.GridProps;
	return p[30] && p[49] && p[32] > 1 ? (p[32] - 1) * p[33] : 0;
}

// The path the server resolves for a row: its level attribute, else its id path (a group row's less the page offset).
function igtbl_rowLevel(g, row)
{
	var level = row.getAttribute("level");
	if (level)
		return level;
	var path = igtbl_idPath(g, row.id);
	var offset = igtbl_pageOffset(g);
	if (offset && igtbl_idType(g, row.id) == "sgr")
	{
		var parts = path.split("_");
		parts[0] = parseInt(parts[0], 10) - offset;
		path = parts.join("_");
	}
	return path;
}

// The cells of a row (th of a header row), in order, reaching into the non-fixed part (G_drs) of fixed layouts.
function igtbl_rowCells(g, tr)
{
	var cells = [];
	for (var i = 0; i < tr.cells.length; i++)
	{
		var c = tr.cells[i], div = c.firstChild;
		while (div && div.nodeType != 1)
			div = div.nextSibling;
		if (div && div.tagName == "DIV" && div.id == g.Id + "_drs")
		{
			var t = div.getElementsByTagName("table")[0];
			if (t && t.rows.length)
				cells = cells.concat(igtbl_rowCells(g, t.rows[0]));
		}
		else
			cells.push(c);
	}
	return cells;
}

// The header cells (th with columnNo) of the table that holds a row, and how many label cells lead them.
function igtbl_headerCells(g, row)
{
	var table = row.parentNode.parentNode;
	var head = table.tHead;
	if (!head || !head.rows.length)
		return null;
	var ths = igtbl_rowCells(g, head.rows[head.rows.length - 1]), cols = [], lead = 0;
	for (var i = 0; i < ths.length; i++)
		if (ths[i].getAttribute("columnNo") != null)
			cols.push(ths[i]);
		else if (!cols.length)
			lead++;
	return { cols: cols, lead: lead };
}

// How many label cells (expansion, selector) lead a row of the page.
function igtbl_leadCount(g, row)
{
	var head = igtbl_headerCells(g, row);
	return head ? head.lead : igtbl_rowCells(g, row).length - g.Columns[igtbl_bandNo(g, row)].length;
}

// The data cell (td) at or above el, or null for label cells, group rows and anything else.
function igtbl_getCellFromElement(g, el)
{
	var td = igtbl_climb(g, el, function (e) { return e.tagName == "TD" || e.tagName == "TH"; });
	if (!td || td.tagName != "TD")
		return null;
	var row = igtbl_getRowFromElement(g, td);
	if (!row || igtbl_idType(g, row.id) == "sgr" || igtbl_idType(g, td.id) == "l" || igtbl_idType(g, td.id) == "anl")
		return null;
	var cells = igtbl_rowCells(g, row), i = 0;
	while (i < cells.length && cells[i] != td)
		i++;
	return i < cells.length && i >= igtbl_leadCount(g, row) ? td : null;
}

// What a cell is: its row, band, server column index, path (for state changes) and id (for postbacks and events).
function igtbl_cellInfo(g, td)
{
	var row = igtbl_getRowFromElement(g, td);
	var cells = igtbl_rowCells(g, row), i = 0;
	while (cells[i] != td)
		i++;
	var head = igtbl_headerCells(g, row);
	var col = head ? parseInt(head.cols[i - head.lead].getAttribute("columnNo"), 10) : i - igtbl_leadCount(g, row);
	var level = td.getAttribute("level");
	var rowPath = igtbl_idPath(g, row.id);
	return {
		row: row,
		band: igtbl_bandNo(g, row),
		column: col,
		path: level ? level : igtbl_rowLevel(g, row) + "_" + col,
		id: g.Id + "_rc_" + rowPath + "_" + col
	};
}

// The data cell of a row for a server column index.
function igtbl_getCellByColumn(g, row, col)
{
	var cells = igtbl_rowCells(g, row), head = igtbl_headerCells(g, row);
	if (!head)
		return cells[igtbl_leadCount(g, row) + col];
	for (var i = 0; i < head.cols.length; i++)
		if (parseInt(head.cols[i].getAttribute("columnNo"), 10) == col)
			return cells[head.lead + i];
	return null;
}

// The cell element for a cell id "Name_rc<path>_<column>".
function igtbl_getCellById(g, id)
{
	var td = document.getElementById(id);
	if (td)
		return td;
	var m = id.match(/^(.*)_(\d+)$/);
	var row = m ? document.getElementById(g.Id + "_r" + m[1].substr(g.Id.length + 3)) : null;
	return row ? igtbl_getCellByColumn(g, row, parseInt(m[2], 10)) : null;
}

// The header element at or above el: a column header th, a group-by box item or the group-by box.
function igtbl_getHeaderFromElement(g, el)
{
	return igtbl_climb(g, el, function (e)
	{
		var t = igtbl_idType(g, e.id);
		return (e.tagName == "TH" && t == "c") || (e.tagName == "DIV" && (t == "cg" || t == "bg")) || (e.tagName == "TD" && t == "groupBox");
	});
}

// The client column properties (igtbl_<Name>_Columns_<band>) of a band's server column index.
function igtbl_colProps(g, band, col)
{
	var cols = g.Columns[band];
	return cols ? cols[col] : null;
}

// Renumbers a row (of a callback answer, after a delete by callback or a client sort) and the elements inside it: the row
// path "from" at the start of their ids (and of the ids in their expansion handlers) becomes "to", and fromLevel at the
// start of a level toLevel.
function igtbl_renumber(g, el, from, to, fromLevel, toLevel)
{
	var re = new RegExp("^(" + g.Id + "_(r|rh|t|l|rc|nfr|gr|sgr|grc|anr|anl|anc|anfr)_?)" + from + "(?=_|$)");
	var els = [el].concat(Array.prototype.slice.call(el.getElementsByTagName("*")));
	for (var i = 0; i < els.length; i++)
	{
		var e = els[i], level = e.getAttribute("level"), click = e.getAttribute("onclick");
		if (e.id)
			e.id = e.id.replace(re, "$1" + to);
		if (level && fromLevel && (level == fromLevel || level.indexOf(fromLevel + "_") == 0))
			e.setAttribute("level", toLevel + level.substr(fromLevel.length));
		if (click && click.indexOf("igtbl_toggleRow") >= 0)
			e.setAttribute("onclick", click.replace(/'([^']*)'\)/, function (m, id) { return "'" + id.replace(re, "$1" + to) + "')"; }));
	}
}
