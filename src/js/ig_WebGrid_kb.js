// ig_WebGrid_kb.js: the keyboard (registered with AllowActivation). The grid's frame takes the focus on a click and
// its keys: the arrow keys move the active cell, F2 and Enter edit it, Delete removes the selected rows; the KeyDown and
// KeyUp events are called. The editor's own keys (Enter, Escape, EditKeyDown/Up) are handled in ig_WebGrid.js.

// Makes the grid's frame focusable and listens to its keys.
function igtbl_initKeyboard(g)
{
	var frame = document.getElementById(g.Id + "_main");
	if (!frame)
		return;
	frame.tabIndex = 0;
	frame.style.outline = "none";
	frame.onkeydown = function (evt) { return igtbl_keyDown(evt || window.event, g.Id); };
	frame.onkeyup = function (evt) { return igtbl_keyUp(evt || window.event, g.Id); };
}

// Whether a key goes to a control of its own (an editor, or a text box in a template) rather than to the grid.
function igtbl_ownKeys(g, el)
{
	return g.Editing || /^(TEXTAREA|SELECT)$/.test(el.tagName) || (el.tagName == "INPUT" && !/^(checkbox|button)$/.test(el.type));
}

// The grid's keys: KeyDown, then the arrows, F2 and Enter, Delete.
function igtbl_keyDown(evt, gn)
{
	var g = igtbl_grids[gn], key = evt.keyCode;
	if (!g || igtbl_ownKeys(g, igtbl_srcElement(evt)))
		return true;
	if (igtbl_fireEvent(g, 41, g.ActiveCell || g.ActiveRow || "", key))
		return igtbl_cancelEvent(evt);
	var row = g.ActiveRow ? document.getElementById(g.ActiveRow) : null, cell = g.ActiveCell ? igtbl_getCellById(g, g.ActiveCell) : null;
	if (key >= 37 && key <= 40)
	{
		if (row)
			igtbl_moveActive(g, row, cell, key);
	}
	else if (key == 113 || key == 13)
	{
		if (!cell)
			return true;
		igtbl_editCell(g, cell);
	}
	else if (key == 46)
		igtbl_deleteRows(g);
	else
		return true;
	igtbl_postBackIfNeeded(g);
	return igtbl_cancelEvent(evt);
}

// The KeyUp event.
function igtbl_keyUp(evt, gn)
{
	var g = igtbl_grids[gn];
	if (g && !igtbl_ownKeys(g, igtbl_srcElement(evt)))
		igtbl_fireEvent(g, 42, g.ActiveCell || g.ActiveRow || "", evt.keyCode);
	return true;
}

// The shown data cells of a row.
function igtbl_shownCells(g, row)
{
	var cells = igtbl_rowCells(g, row), shown = [];
	for (var i = 0; i < cells.length; i++)
		if (igtbl_getCellFromElement(g, cells[i]) == cells[i] && cells[i].offsetWidth > 0)
			shown.push(cells[i]);
	return shown;
}

// Moves the active cell by an arrow key: left and right in the row, up and down to the same column of the shown data row
// before or after (the first cell when that row's band differs); a row with no active cell moves as a row.
function igtbl_moveActive(g, row, cell, key)
{
	if (key == 37 || key == 39)
	{
		var cells = igtbl_shownCells(g, row), i = 0;
		while (i < cells.length && cells[i] != cell)
			i++;
		var next = !cell ? cells[0] : cells[key == 37 ? i - 1 : i + 1];
		if (next)
			igtbl_activate(g, row, next);
		return;
	}
	var trs = document.getElementById("G_" + g.Id).getElementsByTagName("tr"), rows = [], j;
	for (j = 0; j < trs.length; j++)
		if (igtbl_idType(g, trs[j].id) == "r" && trs[j].offsetHeight > 0)
			rows.push(trs[j]);
	for (j = 0; j < rows.length && rows[j] != row; j++)
		;
	var to = j < rows.length ? rows[key == 38 ? j - 1 : j + 1] : null;
	if (!to)
		return;
	var target = null;
	if (cell)
	{
		target = igtbl_bandNo(g, to) == igtbl_bandNo(g, row) ? igtbl_getCellByColumn(g, to, igtbl_cellInfo(g, cell).column) : null;
		target = target || igtbl_shownCells(g, to)[0] || null;
	}
	igtbl_activate(g, to, target);
}

// Removes the selected rows of bands that allow deleting: BeforeRowDeleted, then DeletedRows, or the callback under
// LoadOnDemand.Xml, then AfterRowDeleted and a submit when the server handles DeleteRow. The rows are hidden, not taken
// out, so that the paths of the rows around them keep matching the server's, which applies the deletes last.
function igtbl_deleteRows(g)
{
	var list = [];
	for (var k in g.SelectedRows)
		list.push(g.SelectedRows[k]);
	for (var i = 0; i < list.length; i++)
	{
		var row = list[i].el;
		if (igtbl_idType(g, row.id) != "r" || igtbl_bandProp(g, igtbl_bandNo(g, row), 3, 4) != 1 || igtbl_fireEvent(g, 23, row.id))
			continue;
		igtbl_setSelected(g, g.SelectedRows, row, list[i].level, false);
		g.SelectionChanged = true;
		row.style.display = "none";
		var children = document.getElementById(g.Id + "_rh" + row.id.substr(g.Id.length + 2));
		if (children)
			children.style.display = "none";
		if (g.GridProps[47] != 3 || typeof igtbl_xmlDeleteRow != "function" || !igtbl_xmlDeleteRow(g, row))
		{
			igtbl_recordChange(g, "DeletedRows", list[i].level, "").Row = row;
			if (igtbl_eventFlag(g, 7))
				igtbl_needPostBack(g);
		}
		igtbl_fireEvent(g, 7, row.id);
	}
	igtbl_writeState(g);
}
