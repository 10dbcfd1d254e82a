// ig_WebGrid_an.js: adding rows. A click on a band's entry of the add-new box, or editing a
// cell of a band's add-new row, adds an empty row shaped like the band's other rows. The row is recorded as AddedRows
// (parentPath_n), its edits as ChangedCells after it, and the add ends when the row is left.

// Notes which band entries the server let add rows, then enables them for the active row.
function igtbl_initAddNew(g)
{
	g.AddNewAllowed = [];
	for (var b = 0; b < g.Bands.length; b++)
	{
		var td = document.getElementById(g.Id + "_an_" + b);
		g.AddNewAllowed[b] = td != null && igtbl_bandProp(g, b, 1, 2) == 1 &&
			(b > 0 || (td.getAttribute("disabled") == null && td.style.color != "graytext"));
	}
	igtbl_enableAddNew(g);
}

// Enables band 0's entry, and a child band's entry while a row of its parent band is active (its AddedRows needs that row).
function igtbl_enableAddNew(g)
{
	var row = g.ActiveRow ? document.getElementById(g.ActiveRow) : null;
	var parentBand = row && igtbl_idType(g, row.id) == "r" ? igtbl_bandNo(g, row) : -1;
	for (var b = 0; g.AddNewAllowed && b < g.AddNewAllowed.length; b++)
	{
		var td = document.getElementById(g.Id + "_an_" + b);
		if (!td)
			continue;
		var on = g.AddNewAllowed[b] && (b == 0 || parentBand == b - 1);
		td.igtblEnabled = on;
		if (on)
			td.removeAttribute("disabled");
		else
			td.setAttribute("disabled", "disabled");
		td.style.color = on ? "" : "graytext";
	}
}

// The enabled band entry of the add-new box at or above el.
function igtbl_addNewEntry(g, el)
{
	var td = g ? igtbl_climb(g, el, function (e) { return e.getAttribute("addNew") == "true"; }) : null;
	return td && td.igtblEnabled ? td : null;
}

// Shows a band entry pressed.
function igtbl_addNewClickDown(evt, gn)
{
	var g = igtbl_grids[gn], td = igtbl_addNewEntry(g, igtbl_srcElement(evt));
	if (!td)
		return;
	g.AddNewDown = td;
	td.style.borderStyle = "inset";
}

// A click on a band entry adds a row to the band (under the active row for a child band) and opens its first editable cell.
function igtbl_addNewClickUp(evt, gn)
{
	var g = igtbl_grids[gn], td = igtbl_addNewEntry(g, igtbl_srcElement(evt)), down = g ? g.AddNewDown : null;
	igtbl_addNewMouseOut(evt, gn);
	if (!td || td != down)
		return;
	var band = parseInt(td.getAttribute("bandNo"), 10);
	var row = igtbl_addNewRow(g, band, band > 0 ? document.getElementById(g.ActiveRow) : null);
	if (row)
	{
		var cells = igtbl_rowCells(g, row), cell = null;
		for (var i = 0; i < cells.length && !cell; i++)
			if (igtbl_getCellFromElement(g, cells[i]) == cells[i] && igtbl_cellEditable(g, cells[i]))
				cell = cells[i];
		igtbl_activate(g, row, cell);
		if (cell)
			igtbl_editCell(g, cell);
	}
	igtbl_postBackIfNeeded(g);
}

// Shows a pressed band entry as it was.
function igtbl_addNewMouseOut(evt, gn)
{
	var g = igtbl_grids[gn];
	if (g && g.AddNewDown)
	{
		g.AddNewDown.style.borderStyle = "";
		g.AddNewDown = null;
	}
}

// Adds an empty row to a band, under parent (a row of the band above) for band > 0, and records AddedRows; returns the row.
// The row the user is on is left first: when that submits, nothing is added. When the parent's rows are not in the page,
// the parent is expanded and the page submits with the added row.
function igtbl_addNewRow(g, band, parent)
{
	if (g.ActiveRow)
		igtbl_rowLeft(g, g.ActiveRow);
	if (g.PostBack || (band > 0 && (!parent || igtbl_idType(g, parent.id) != "r")))
		return null;
	var parentPath = band > 0 ? igtbl_idPath(g, parent.id) : "", parentLevel = band > 0 ? igtbl_rowLevel(g, parent) : "";
	var table = document.getElementById(band > 0 ? g.Id + "_t_" + parentPath : "G_" + g.Id);
	if (igtbl_fireEvent(g, 27, parent ? parent.id : null))
		return null;
	if (!table)
	{
		igtbl_recordChange(g, "ExpandedRows", parentLevel, "");
		igtbl_recordChange(g, "AddedRows", parentLevel + "_0", "");
		igtbl_needPostBack(g);
		return null;
	}
	var body = table.tBodies[0], n = 0, last = null, template = null, i;
	for (i = 0; i < body.rows.length; i++)
	{
		var t = igtbl_idType(g, body.rows[i].id);
		if (t == "r")
		{
			n++;
			template = body.rows[i];
		}
		if (t == "r" || t == "rh")
			last = body.rows[i];
		else if (t == "anr" && !template)
			template = body.rows[i];
	}
	if (!template)
		return null;
	var path = band > 0 ? parentPath + "_" + n : String(igtbl_pageOffset(g) + n);
	var level = band > 0 ? parentLevel + "_" + n : String(n);
	var row = template.cloneNode(true);
	igtbl_renameRow(g, row, template, path);
	body.insertBefore(row, last ? last.nextSibling : body.rows[0] && igtbl_idType(g, body.rows[0].id) == "anr" ? body.rows[0].nextSibling : body.firstChild);
	igtbl_clearRow(g, row, band, template.getAttribute("level") != null ? level : null);
	if (band > 0)
	{
		var hidden = document.getElementById(g.Id + "_rh_" + parentPath);
		if (hidden && hidden.style.display == "none")
		{
			hidden.style.display = "";
			igtbl_setExpandImage(g, parent, true);
			igtbl_recordChange(g, "ExpandedRows", parentLevel, "");
		}
	}
	igtbl_recordChange(g, "AddedRows", level, "");
	g.AddedRow = row.id;
	igtbl_fireEvent(g, 11, row.id, n);
	return row;
}

// Gives a copied row, its selector and its cells the ids of the new row's path.
function igtbl_renameRow(g, row, template, path)
{
	var from = igtbl_idPath(g, template.id), els = [row].concat(Array.prototype.slice.call(row.getElementsByTagName("*")));
	from = from ? "_" + from : "";
	var types = { r: "r", anr: "r", l: "l", anl: "l", rc: "rc", anc: "rc", nfr: "nfr", anfr: "nfr" };
	for (var i = 0; i < els.length; i++)
	{
		var t = igtbl_idType(g, els[i].id), rest = els[i].id.substr(g.Id.length + 1 + t.length);
		if (types[t] && rest.substr(0, from.length) == from && (rest.length == from.length || rest.charAt(from.length) == "_"))
			els[i].id = g.Id + "_" + types[t] + "_" + path + rest.substr(from.length);
	}
}

// Empties a copied row: no key, selection, active marks or expansion image; empty cells, check boxes cleared.
function igtbl_clearRow(g, row, band, level)
{
	var cls = igtbl_bandProp(g, band, 30, 23), attrs = ["selected", "addNewRow", "DataKey", "showExpand", "uV", "iDV", "iCT", "title", "targetURL"];
	var els = [row].concat(Array.prototype.slice.call(row.getElementsByTagName("*"))), i, j;
	for (i = 0; i < els.length; i++)
	{
		for (j = 0; j < attrs.length; j++)
			els[i].removeAttribute(attrs[j]);
		if (cls && els[i].className)
			els[i].className = els[i].className.replace(" " + cls, "");
		els[i].style.backgroundColor = els[i].style.color = els[i].style.outline = "";
		if (String(els[i].getAttribute("onclick")).indexOf("igtbl_toggleRow") >= 0)
		{
			els[i].removeAttribute("onclick");
			els[i].style.visibility = "hidden";
		}
		if (els[i].getAttribute("igtblBlank") != null)
		{
			els[i].src = els[i].getAttribute("igtblBlank");
			els[i].style.visibility = "hidden";
		}
	}
	row.style.display = "";
	if (level != null)
		row.setAttribute("level", level);
	var cells = igtbl_rowCells(g, row);
	for (i = 0; i < cells.length; i++)
	{
		if (igtbl_getCellFromElement(g, cells[i]) != cells[i])
			continue;
		var input = cells[i].getElementsByTagName("input")[0];
		if (level != null && cells[i].getAttribute("level") != null)
			cells[i].setAttribute("level", level + "_" + igtbl_cellInfo(g, cells[i]).column);
		if (input && input.type == "checkbox")
			input.checked = input.defaultChecked = false;
		else if (input && input.type == "button")
			input.value = "";
		else
			cells[i].innerHTML = "&nbsp;";
	}
}

// Ends the add of a row that is left: a row left empty is taken out again; the callback under LoadOnDemand.Xml takes the
// row (its recorded changes are dropped); otherwise the page submits when the server handles AddRow, UpdateCell or UpdateRow.
function igtbl_addedRowLeft(g, row)
{
	var level = igtbl_rowLevel(g, row), list = g.StateChanges, changed = false, i;
	for (i = 0; i < list.length; i++)
		if (list[i].Type == "ChangedCells" && list[i].Level.substr(0, list[i].Level.lastIndexOf("_")) == level)
			changed = true;
	if (!changed || (g.GridProps[47] == 3 && typeof igtbl_xmlAddRow == "function" && igtbl_xmlAddRow(g, row)))
	{
		for (i = list.length - 1; i >= 0; i--)
			if ((list[i].Type == "AddedRows" && list[i].Level == level) || (list[i].Type == "ChangedCells" && list[i].Level.substr(0, list[i].Level.lastIndexOf("_")) == level))
				list.splice(i, 1);
		if (!changed)
			row.parentNode.removeChild(row);
		igtbl_writeState(g);
	}
	else if ((igtbl_eventFlag(g, 11) & 1) || igtbl_eventFlag(g, 0) || igtbl_eventFlag(g, 52))
		igtbl_needPostBack(g);
}
