// The grid's client script: the startup of each grid, the posted state, postbacks, expanding rows,
// scrolling, activation, selection, header clicks and the client-side events.
// The feature files (ig_WebGrid_*.js) load before this one; where a feature is on, the functions here
// call the ones they define.

// The grids of the page, by Name and by UniqueID.
var igtbl_grids = {};

// #region Startup

// Reads the grid's client arrays, seeds its state from them and returns the grid object.
function igtbl_initGrid(gn)
{
	var g = {
		Id: gn,
		GridProps: window["igtbl_" + gn + "_GridProps"],
		Bands: window["igtbl_" + gn + "_Bands"],
		Columns: [],
		Events: window["igtbl_" + gn + "_Events"],
		XmlProps: window["igtbl_" + gn + "_XmlGridProps"],
		StateChanges: [],
		SelectedRows: {},
		SelectedCells: {},
		SelectedColumns: {},
		SelectionChanged: false,
		ActiveRow: null,
		ActiveCell: null
	};
	for (var b = 0; window["igtbl_" + gn + "_Columns_" + b]; b++)
		g.Columns[b] = window["igtbl_" + gn + "_Columns_" + b];
	g.UniqueID = g.GridProps[45];
	g.StateField = document.getElementById(gn);
	g._recordChange = function (type, grid, value)
	{
		igtbl_recordChange(g, type, "", value);
	};
	igtbl_grids[gn] = g;
	igtbl_grids[g.UniqueID] = g;

	var x = g.XmlProps, i, el;
	for (i = 0; i < x[4].length; i++)
		if ((el = document.getElementById(x[4][i])))
			igtbl_setSelected(g, g.SelectedRows, el, igtbl_rowLevel(g, el), true);
	for (i = 0; i < x[5].length; i++)
		if ((el = igtbl_getCellById(g, x[5][i])))
			igtbl_setSelected(g, g.SelectedCells, el, igtbl_cellInfo(g, el).path, true);
	for (i = 0; i < x[13].length; i++)
		if ((el = document.getElementById(x[13][i])))
			igtbl_setSelected(g, g.SelectedColumns, el, igtbl_idPath(g, el.id), true);
	if (x[6] && (el = igtbl_getCellById(g, x[6])))
		igtbl_showActive(g, igtbl_getRowFromElement(g, el), el);
	else if (x[7] && (el = document.getElementById(x[7])))
		igtbl_showActive(g, el, null);

	var div = document.getElementById(gn + "_div");
	if (div && (x[9] || x[10]))
	{
		div.scrollLeft = x[9];
		div.scrollTop = x[10];
	}
	if ((g.GridProps[53] || g.GridProps[61] == 1) && typeof igtbl_initFixed == "function")
		igtbl_initFixed(g);
	if (typeof igtbl_initAddNew == "function")
		igtbl_initAddNew(g);
	if (typeof igtbl_initKeyboard == "function")
		igtbl_initKeyboard(g);
	igtbl_fireEvent(g, 39);
	return g;
}

// The band's value at index bandIndex, or where it is 0 (NotSet) or the band has no entry, the grid default at gridIndex.
function igtbl_bandProp(g, band, bandIndex, gridIndex)
{
	var b = g.Bands[band];
	return b && b[bandIndex] ? b[bandIndex] : g.GridProps[gridIndex];
}

// #endregion

// #region Posted state and postbacks

// Encodes text the way the server decodes it (UrlDecode with UTF-7): '+' as "%2B-", other non-ASCII as %uXXXX.
function igtbl_encode(s)
{
	return encodeURIComponent(s).replace(/%2B/g, "%2B-").replace(/(%[C-F][0-9A-F](%[89AB][0-9A-F])+)+/g, function (m)
	{
		var t = decodeURIComponent(m), r = "";
		for (var i = 0; i < t.length; i++)
		{
			var h = t.charCodeAt(i).toString(16).toUpperCase();
			r += "%u" + "0000".substr(h.length) + h;
		}
		return r;
	});
}

// Appends a state change, writes the state field and returns the change. Active and scroll changes replace their earlier
// entry.
function igtbl_recordChange(g, type, level, value)
{
	var list = g.StateChanges;
	if (type == "ActiveRow" || type == "ActiveCell" || type == "ScrollLeft" || type == "ScrollTop")
		for (var i = list.length - 1; i >= 0; i--)
			if (list[i].Type == type || (type.indexOf("Active") == 0 && list[i].Type.indexOf("Active") == 0))
				list.splice(i, 1);
	var change = { Type: type, Level: level == null ? "" : String(level), Value: value == null ? "" : String(value) };
	list.push(change);
	igtbl_writeState(g);
	return change;
}

// Writes the state field: the changes in order, the whole selection when anything is posted, then the deleted rows, last first.
function igtbl_writeState(g)
{
	var s = "", deleted = [], i, k;
	function change(type, level, value)
	{
		return "<StateChange Type=\"" + type + "\" Level=\"" + level + "\" Value=\"" + value + "\"/>";
	}
	for (i = 0; i < g.StateChanges.length; i++)
	{
		var c = g.StateChanges[i];
		if (c.Type == "DeletedRows")
			deleted.push(c.Level);
		else
			s += change(c.Type, c.Level, c.Value);
	}
	if (s || deleted.length || g.SelectionChanged)
	{
		for (k in g.SelectedRows)
			s += change("SelectedRows", g.SelectedRows[k].level, "true");
		for (k in g.SelectedCells)
			s += change("SelectedCells", g.SelectedCells[k].level, "true");
		for (k in g.SelectedColumns)
			s += change("SelectedColumns", g.SelectedColumns[k].level, "true");
	}
	deleted.sort(function (a, b)
	{
		a = a.split("_");
		b = b.split("_");
		for (var j = 0; j < a.length && j < b.length; j++)
			if (a[j] != b[j])
				return b[j] - a[j];
		return b.length - a.length;
	});
	for (i = 0; i < deleted.length; i++)
		s += change("DeletedRows", deleted[i], "");
	if (g.StateField)
		g.StateField.value = s ? igtbl_encode(s) : "";
}

// Marks the grid to submit when the current action ends; a non-empty argument goes to the server's RaisePostBackEvent.
function igtbl_needPostBack(g, arg)
{
	g.PostBack = true;
	if (arg)
		g.PostBackArg = arg;
}

// Submits the grid when the action asked for it.
function igtbl_postBackIfNeeded(g)
{
	if (!g.PostBack)
		return;
	var arg = g.PostBackArg || "";
	g.PostBack = false;
	g.PostBackArg = null;
	igtbl_writeState(g);
	__doPostBack(g.UniqueID, arg);
}

// Submits the grid named by its UniqueID with an argument: the group-by links.
function igtbl_doPostBack(uniqueId, arg)
{
	var g = igtbl_grids[uniqueId];
	if (g)
		igtbl_writeState(g);
	__doPostBack(uniqueId, arg);
}

// #endregion

// #region Client-side events

// Calls the handler named in the event's slot with the grid name and the given arguments; true when it returned true.
function igtbl_fireEvent(g, slot)
{
	var ev = g.Events[slot];
	if (!ev || !ev[0])
		return false;
	var f = window[ev[0]];
	if (typeof f != "function")
		return false;
	var args = [g.Id];
	for (var i = 2; i < arguments.length; i++)
		args.push(arguments[i]);
	return f.apply(null, args) === true;
}

// The flag of an event's slot: non-zero when the server handles the event (bits for slots 11 and 13).
function igtbl_eventFlag(g, slot)
{
	var ev = g.Events[slot];
	return ev ? ev[1] : 0;
}

// #endregion

// #region Expanding rows

// Shows or hides a row's child rows and records it; a row whose children are not in the page loads them.
function igtbl_toggleRow(gn, rowId)
{
	var g = igtbl_grids[gn], row = document.getElementById(rowId);
	if (!g || !row)
		return;
	var path = rowId.substr(gn.length + 1 + igtbl_idType(g, rowId).length);
	var hidden = document.getElementById(gn + "_rh" + path);
	var level = igtbl_rowLevel(g, row);
	if (!hidden)
	{
		if (igtbl_fireEvent(g, 26, rowId))
			return;
		if (g.GridProps[47] == 3 && typeof igtbl_requestChildRows == "function")
		{
			igtbl_requestChildRows(g, row);
			return;
		}
		igtbl_recordChange(g, "ExpandedRows", level);
		igtbl_needPostBack(g);
		igtbl_postBackIfNeeded(g);
		return;
	}
	var expand = hidden.style.display == "none";
	if (igtbl_fireEvent(g, expand ? 26 : 22, rowId))
		return;
	hidden.style.display = expand ? "" : "none";
	igtbl_setExpandImage(g, row, expand);
	igtbl_recordChange(g, expand ? "ExpandedRows" : "CollapsedRows", level);
	igtbl_fireEvent(g, expand ? 10 : 6, rowId);
	if (igtbl_eventFlag(g, expand ? 10 : 6))
		igtbl_needPostBack(g);
	igtbl_postBackIfNeeded(g);
}

// Shows the collapse image on an expanded row, the expand image on a collapsed one.
function igtbl_setExpandImage(g, row, expanded)
{
	var imgs = row.getElementsByTagName("img"), band = igtbl_bandNo(g, row);
	for (var i = 0; i < imgs.length; i++)
		if (String(imgs[i].getAttribute("onclick")).indexOf("igtbl_toggleRow") >= 0)
		{
			imgs[i].src = expanded ? igtbl_bandProp(g, band, 11, 34) : igtbl_bandProp(g, band, 17, 35);
			return;
		}
}

// #endregion

// #region Scrolling

// Keeps the scroll position in the state and the stationary header and footer in line.
function igtbl_onScroll(evt, gn)
{
	var g = igtbl_grids[gn], div = igtbl_srcElement(evt);
	if (!g || !div)
		return;
	igtbl_recordChange(g, "ScrollLeft", "", div.scrollLeft);
	igtbl_recordChange(g, "ScrollTop", "", div.scrollTop);
	var margins = [document.getElementById(gn + "_hdiv"), document.getElementById(gn + "_fdiv")];
	for (var i = 0; i < margins.length; i++)
		if (margins[i])
			margins[i].scrollLeft = div.scrollLeft;
	if ((g.GridProps[53] || g.GridProps[61] == 1) && typeof igtbl_scrollFixed == "function")
		igtbl_scrollFixed(g, div);
	if (g.GridProps[61] == 1 && typeof igtbl_virtualScroll == "function")
		igtbl_virtualScroll(g, div);
}

// Lays out the fixed and stationary parts again.
function igtbl_onResize(gn)
{
	var g = igtbl_grids[gn];
	if (g && typeof igtbl_layoutFixed == "function")
		igtbl_layoutFixed(g);
}

// Continues a drag (column or row resize, header drag) started in a header or cell handler.
function igtbl_tableMouseMove(evt, gn)
{
	var g = igtbl_grids[gn];
	if (g && g.Drag)
		g.Drag.move(evt);
}

// Ends a drag.
function igtbl_tableMouseUp(evt, gn)
{
	var g = igtbl_grids[gn];
	if (!g || !g.Drag)
		return;
	var drag = g.Drag;
	g.Drag = null;
	drag.end(evt);
	igtbl_postBackIfNeeded(g);
}

// Cancels text selection while dragging or editing.
function igtbl_selectStart(evt, gn)
{
	var g = igtbl_grids[gn], el = igtbl_srcElement(evt);
	if (g && (g.Drag || g.Editing) && !/^(INPUT|TEXTAREA|SELECT)$/.test(el.tagName))
		return igtbl_cancelEvent(evt);
	return true;
}

// #endregion

// #region Activation and selection

// Marks the active row and cell in the page: the current-row image in the selector, a border on the cell.
function igtbl_showActive(g, row, cell)
{
	var old = g.ActiveRow ? document.getElementById(g.ActiveRow) : null;
	igtbl_setRowImage(g, old, false);
	if (g.ActiveCell)
	{
		var oldCell = igtbl_getCellById(g, g.ActiveCell);
		if (oldCell)
			oldCell.style.outline = "";
	}
	g.ActiveRow = row ? row.id : null;
	g.ActiveCell = cell ? igtbl_cellInfo(g, cell).id : null;
	igtbl_setRowImage(g, row, true);
	if (cell)
	{
		var a = g.GridProps[42];
		cell.style.outline = (a[3] || "1px") + " " + (a[2] ? a[2].toLowerCase() : "dotted") + " " + (a[1] || "black");
	}
}

// Shows or clears the current-row image in a row's selector.
function igtbl_setRowImage(g, row, current)
{
	var sel = row && igtbl_idType(g, row.id) == "r" ? document.getElementById(g.Id + "_l" + row.id.substr(g.Id.length + 2)) : null;
	var img = sel ? sel.getElementsByTagName("img")[0] : null;
	if (!img || img.getAttribute("imgType") == "newRow")
		return;
	if (img.getAttribute("igtblBlank") == null)
		img.setAttribute("igtblBlank", img.src);
	img.src = current ? igtbl_bandProp(g, igtbl_bandNo(g, row), 12, 36) : img.getAttribute("igtblBlank");
	img.style.visibility = current ? "visible" : "hidden";
}

// Makes a cell, or a row when cell is null, the active one; false when a Before* handler stopped it.
function igtbl_activate(g, row, cell)
{
	if (!g.GridProps[42][0])
		return true;
	var cellId = cell ? igtbl_cellInfo(g, cell).id : null;
	if (cellId == g.ActiveCell && row.id == g.ActiveRow)
		return true;
	var rowChanged = row.id != g.ActiveRow;
	if (rowChanged && igtbl_fireEvent(g, 21, row.id))
		return false;
	if (cell && igtbl_fireEvent(g, 15, cellId))
		return false;
	var oldRow = g.ActiveRow, oldCell = g.ActiveCell;
	igtbl_showActive(g, row, cell);
	if (cell)
		igtbl_recordChange(g, "ActiveCell", igtbl_cellInfo(g, cell).path, "");
	else
		igtbl_recordChange(g, "ActiveRow", igtbl_rowLevel(g, row), "");
	if (typeof igtbl_activeChanged == "function")
		igtbl_activeChanged(g, oldRow, oldCell);
	if (rowChanged)
	{
		igtbl_fireEvent(g, 5, row.id);
		if (igtbl_eventFlag(g, 5))
			igtbl_needPostBack(g);
	}
	if (cell)
	{
		igtbl_fireEvent(g, 32, cellId);
		if (igtbl_eventFlag(g, 32))
			igtbl_needPostBack(g);
	}
	return true;
}

// Adds or removes one item of a selection (rows, cells or columns) and styles its element.
function igtbl_setSelected(g, list, el, level, selected)
{
	var cls = list == g.SelectedColumns ? igtbl_bandProp(g, igtbl_idPath(g, el.id).split("_")[0], 29, 22) : igtbl_bandProp(g, igtbl_bandNo(g, el), 30, 23);
	var key = el.id || level;
	if (selected)
	{
		list[key] = { el: el, level: level };
		if (cls)
			el.className += " " + cls;
		else
		{
			el.style.backgroundColor = "highlight";
			el.style.color = "highlighttext";
		}
	}
	else
	{
		delete list[key];
		if (cls)
			el.className = el.className.replace(" " + cls, "");
		else
			el.style.backgroundColor = el.style.color = "";
	}
}

// Clears every selected row, cell and column.
function igtbl_clearSelection(g)
{
	var lists = [g.SelectedRows, g.SelectedCells, g.SelectedColumns];
	for (var i = 0; i < lists.length; i++)
		for (var k in lists[i])
			igtbl_setSelected(g, lists[i], lists[i][k].el, lists[i][k].level, false);
}

// Runs renumber, which gives rows or columns of the page the numbers the server will give them (a client sort or column
// move), then reads the ids of the active row and cell, the paths of the selected items and those of the deleted rows,
// which stay hidden in the page, again from their elements.
function igtbl_renewPaths(g, renumber)
{
	var row = g.ActiveRow ? document.getElementById(g.ActiveRow) : null, cell = g.ActiveCell ? igtbl_getCellById(g, g.ActiveCell) : null;
	renumber();
	g.ActiveRow = row ? row.id : g.ActiveRow;
	g.ActiveCell = cell ? igtbl_cellInfo(g, cell).id : g.ActiveCell;
	var lists = [g.SelectedRows, g.SelectedCells, g.SelectedColumns];
	for (var i = 0; i < lists.length; i++)
	{
		var els = [], k;
		for (k in lists[i])
		{
			els.push(lists[i][k].el);
			delete lists[i][k];
		}
		for (k = 0; k < els.length; k++)
		{
			var level = i == 0 ? igtbl_rowLevel(g, els[k]) : i == 1 ? igtbl_cellInfo(g, els[k]).path : igtbl_idPath(g, els[k].id);
			lists[i][els[k].id || level] = { el: els[k], level: level };
		}
	}
	for (i = 0; i < g.StateChanges.length; i++)
		if (g.StateChanges[i].Row)
			g.StateChanges[i].Level = igtbl_rowLevel(g, g.StateChanges[i].Row);
	igtbl_writeState(g);
}

// Selects an item by a click per the select type (1 none, 2 single, 3 extended: Ctrl adds or removes, Shift adds
// the range from the last one); kind is 1 cells, 2 rows, 4 columns, as in the AfterSelectChange flag.
function igtbl_select(g, kind, el, level, evt, selectType)
{
	if (selectType != 2 && selectType != 3)
		return;
	var list = kind == 1 ? g.SelectedCells : kind == 2 ? g.SelectedRows : g.SelectedColumns;
	if (igtbl_fireEvent(g, 29, kind == 1 ? igtbl_cellInfo(g, el).id : el.id))
		return;
	var extend = selectType == 3 && (evt.ctrlKey || evt.shiftKey);
	if (!extend)
		igtbl_clearSelection(g);
	if (selectType == 3 && evt.shiftKey && g.LastSelected && g.LastSelected.parentNode == el.parentNode && kind == 2)
	{
		var items = el.parentNode.children, from = -1, to = -1;
		for (var i = 0; i < items.length; i++)
		{
			if (items[i] == g.LastSelected || items[i] == el)
			{
				if (from < 0)
					from = i;
				to = i;
			}
		}
		for (i = from; i <= to; i++)
			if (!list[items[i].id] && igtbl_idType(g, items[i].id) == igtbl_idType(g, el.id))
				igtbl_setSelected(g, list, items[i], igtbl_rowLevel(g, items[i]), true);
	}
	else if (evt.ctrlKey && selectType == 3 && list[el.id || level])
		igtbl_setSelected(g, list, el, level, false);
	else if (!list[el.id || level])
		igtbl_setSelected(g, list, el, level, true);
	g.LastSelected = el;
	g.SelectionChanged = true;
	igtbl_writeState(g);
	igtbl_fireEvent(g, 13, kind == 1 ? igtbl_cellInfo(g, el).id : el.id);
	if (igtbl_eventFlag(g, 13) & kind)
		igtbl_needPostBack(g);
}

// #endregion

// #region Body handlers

// What a click in the body hit: a data cell, a row selector or a group row; null for anything else.
function igtbl_bodyHit(g, el)
{
	if (!el || /^(INPUT|TEXTAREA|SELECT|BUTTON)$/.test(el.tagName) ||
		igtbl_climb(g, el, function (e) { return e.tagName == "THEAD" || e.tagName == "TFOOT"; }))
		return null;
	var row = igtbl_getRowFromElement(g, el);
	if (!row)
		return null;
	if (igtbl_idType(g, row.id) == "sgr")
		return { type: "group", row: row, el: row };
	var sel = igtbl_climb(g, el, function (e) { var t = igtbl_idType(g, e.id); return e.tagName == "TD" && (t == "l" || t == "anl"); });
	if (sel)
		return { type: "selector", row: row, el: sel };
	var td = igtbl_getCellFromElement(g, el);
	return td ? { type: "cell", row: row, el: td } : null;
}

// The id a hit is known by in events and postbacks.
function igtbl_hitId(g, hit)
{
	return hit.type == "cell" ? igtbl_cellInfo(g, hit.el).id : hit.row.id;
}

// Remembers what the mouse went down on.
function igtbl_cellClickDown(evt, gn)
{
	var g = igtbl_grids[gn], el = igtbl_srcElement(evt);
	if (!g)
		return;
	var hit = igtbl_bodyHit(g, el);
	if (hit && hit.type == "selector" && typeof igtbl_rowResizeStart == "function" && igtbl_rowResizeStart(g, evt, hit.row))
		return;
	g.MouseDown = hit;
	if (hit)
		igtbl_fireEvent(g, 43, igtbl_hitId(g, hit), evt.button);
}

// A click on a cell or a row selector: activation, the cell click action, the click events.
function igtbl_cellClickUp(evt, gn)
{
	var g = igtbl_grids[gn], el = igtbl_srcElement(evt);
	if (!g)
		return;
	var hit = igtbl_bodyHit(g, el), down = g.MouseDown;
	g.MouseDown = null;
	if (!hit || !down || down.el != hit.el)
		return;
	var id = igtbl_hitId(g, hit), band = igtbl_bandNo(g, hit.row);
	igtbl_fireEvent(g, 46, id, evt.button);
	if (evt.button == 2)
		return;
	if (hit.type == "cell")
	{
		var info = igtbl_cellInfo(g, hit.el);
		if (igtbl_activate(g, hit.row, hit.el))
		{
			var action = igtbl_bandProp(g, band, 8, 9);
			if (action == 1 && typeof igtbl_editCell == "function")
				igtbl_editCell(g, hit.el);
			else if (action == 2)
				igtbl_select(g, 1, hit.el, info.path, evt, igtbl_bandProp(g, band, 32, 25));
			else if (action == 3)
				igtbl_select(g, 2, hit.row, igtbl_rowLevel(g, hit.row), evt, igtbl_bandProp(g, band, 34, 27));
		}
		igtbl_fireEvent(g, 33, id, evt.button);
		if (igtbl_eventFlag(g, 33))
			igtbl_needPostBack(g, "CellClick:" + id);
	}
	else
	{
		if (igtbl_activate(g, hit.row, null))
			igtbl_select(g, 2, hit.row, igtbl_rowLevel(g, hit.row), evt, igtbl_bandProp(g, band, 34, 27));
		if (hit.type == "selector")
		{
			igtbl_fireEvent(g, 47, id, evt.button);
			if (igtbl_eventFlag(g, 47))
				igtbl_needPostBack(g, "RowClick:" + id);
		}
	}
	igtbl_postBackIfNeeded(g);
}

// A double click: editing where the cell allows it, the DblClick event and its postback.
function igtbl_cellDblClick(evt, gn)
{
	var g = igtbl_grids[gn], el = igtbl_srcElement(evt);
	if (!g)
		return;
	var th = igtbl_getHeaderFromElement(g, el), hit = th ? null : igtbl_bodyHit(g, el), id, arg;
	if (th && igtbl_idType(g, th.id) == "c")
	{
		id = th.id;
		arg = "HeaderDblClick:";
	}
	else if (hit)
	{
		id = igtbl_hitId(g, hit);
		arg = hit.type == "cell" ? "CellDblClick:" : "RowDblClick:";
		if (hit.type == "cell" && typeof igtbl_editCell == "function")
			igtbl_editCell(g, hit.el);
	}
	else
		return;
	igtbl_fireEvent(g, 36, id);
	if (igtbl_eventFlag(g, 36))
	{
		igtbl_needPostBack(g, arg + id);
		igtbl_postBackIfNeeded(g);
	}
}

// The MouseOver and MouseOut events: the type is 0 for a cell, 1 for a header, 2 for a row.
function igtbl_hover(evt, gn, slot)
{
	var g = igtbl_grids[gn], el = igtbl_srcElement(evt);
	if (!g)
		return;
	var th = igtbl_getHeaderFromElement(g, el);
	if (th)
		igtbl_fireEvent(g, slot, th.id, 1);
	else
	{
		var hit = igtbl_bodyHit(g, el);
		if (hit)
			igtbl_fireEvent(g, slot, igtbl_hitId(g, hit), hit.type == "cell" ? 0 : 2);
	}
}

function igtbl_cellMouseOver(evt, gn)
{
	igtbl_hover(evt, gn, 44);
}

function igtbl_cellMouseOut(evt, gn)
{
	igtbl_hover(evt, gn, 45);
}

// Sets the cursor over the body (the row resize border).
function igtbl_cellMouseMove(evt, gn)
{
	var g = igtbl_grids[gn];
	if (g && !g.Drag && typeof igtbl_resizeCursor == "function")
		igtbl_resizeCursor(g, evt);
}

// The browser's own context menu stays.
function igtbl_cellContextMenu(evt, gn)
{
	return true;
}

// #endregion

// #region Header handlers

// Remembers the header the mouse went down on, or starts a drag from it.
function igtbl_headerClickDown(evt, gn)
{
	var g = igtbl_grids[gn], el = igtbl_srcElement(evt);
	if (!g || /^(filter|fixed|group)$/.test(el.getAttribute("imgType")))
		return;
	var th = igtbl_getHeaderFromElement(g, el);
	g.HeaderDown = th;
	if (th && typeof igtbl_headerDragStart == "function")
		igtbl_headerDragStart(g, evt, th);
}

// A click on a column header: select or sort by the header click action, then the ColumnHeaderClick event.
function igtbl_headerClickUp(evt, gn)
{
	var g = igtbl_grids[gn], el = igtbl_srcElement(evt);
	if (!g || (g.Drag && !g.Drag.pending))
		return;
	var th = igtbl_getHeaderFromElement(g, el), down = g.HeaderDown;
	g.HeaderDown = null;
	if (!th || th != down || igtbl_idType(g, th.id) != "c" || /^(filter|fixed|group)$/.test(el.getAttribute("imgType")))
		return;
	var bc = igtbl_idPath(g, th.id), band = parseInt(bc.split("_")[0], 10), col = parseInt(bc.split("_")[1], 10);
	var props = igtbl_colProps(g, band, col), action = props ? props[15] : 0;
	if (action == 1)
		igtbl_select(g, 4, th, bc, evt, igtbl_bandProp(g, band, 33, 26));
	else if ((action == 2 || action == 3) && props[12] != 3 && !igtbl_fireEvent(g, 30, th.id))
	{
		var add = action == 3 && evt.ctrlKey;
		if (g.Bands[band] && g.Bands[band][40] && typeof igtbl_sortColumnClient == "function")
			igtbl_sortColumnClient(g, th, band, col, add);
		else
		{
			igtbl_recordChange(g, "SortedColumns", bc, igtbl_encode((add ? "false:" : "true:") + (props[12] == 1 ? 2 : 1)));
			igtbl_needPostBack(g);
		}
		igtbl_fireEvent(g, 14, th.id);
		if (igtbl_eventFlag(g, 14))
			igtbl_needPostBack(g);
	}
	igtbl_fireEvent(g, 35, th.id, evt.button);
	if (igtbl_eventFlag(g, 35))
		igtbl_needPostBack(g, "HeaderClick:" + th.id);
	igtbl_postBackIfNeeded(g);
}

function igtbl_headerMouseOver(evt, gn)
{
	igtbl_hover(evt, gn, 44);
}

function igtbl_headerMouseOut(evt, gn)
{
	igtbl_hover(evt, gn, 45);
}

// Sets the cursor over a header (the column resize border).
function igtbl_headerMouseMove(evt, gn)
{
	igtbl_cellMouseMove(evt, gn);
}

// The browser's own context menu stays.
function igtbl_headerContextMenu(evt, gn)
{
	return true;
}

// #endregion

// #region Editing in place, check boxes and cell buttons

// The text a cell shows; an empty cell shows a lone &nbsp;, and leading or trailing spaces are written as &nbsp;.
function igtbl_cellText(td)
{
	var t = (td.innerText != null ? td.innerText : td.textContent).replace(/\u00a0/g, " ");
	return t == " " ? "" : t;
}

// Whether a cell may be edited in place: its allowedit, else its column's AllowUpdate; check boxes and buttons have their own controls.
function igtbl_cellEditable(g, td)
{
	var info = igtbl_cellInfo(g, td), props = igtbl_colProps(g, info.band, info.column), allow = td.getAttribute("allowedit");
	if (!props || props[2] || props[4] == 1 || props[4] == 2 || allow == "no")
		return false;
	return allow == "yes" || props[3] == 1;
}

// Opens an editor in a cell that may be edited: a select for drop-down columns, a textarea for multiline ones,
// else an input, holding the raw value (uV) or the shown text. A cell of the add-new row first adds a row to edit.
function igtbl_editCell(g, td)
{
	if (g.Editing && g.Editing.td == td)
		return;
	igtbl_endEdit(g, true);
	var row = igtbl_getRowFromElement(g, td);
	if (!row || !igtbl_cellEditable(g, td))
		return;
	var info = igtbl_cellInfo(g, td), props = igtbl_colProps(g, info.band, info.column);
	if (igtbl_idType(g, row.id) == "anr")
	{
		row = typeof igtbl_addNewRow == "function" ? igtbl_addNewRow(g, info.band, document.getElementById(g.Id + "_r" + row.id.substr(g.Id.length + 4))) : null;
		if (!row)
		{
			igtbl_postBackIfNeeded(g);
			return;
		}
		td = igtbl_getCellByColumn(g, row, info.column);
		igtbl_activate(g, row, td);
		info = igtbl_cellInfo(g, td);
	}
	if (igtbl_fireEvent(g, 19, info.id))
		return;
	var raw = td.getAttribute("uV"), value = raw != null ? raw : igtbl_cellText(td), ed;
	if (raw == null && props[9] && value == props[9])
		value = "";
	if (props[4] == 3 && props[19].length)
	{
		ed = document.createElement("select");
		var dv = td.getAttribute("iDV");
		for (var i = 0; i < props[19].length; i++)
		{
			ed.options[i] = new Option(props[19][i][1], props[19][i][0]);
			if (dv != null ? props[19][i][0] == dv : props[19][i][0] == value || props[19][i][1] == value)
				ed.selectedIndex = i;
		}
		value = ed.value;
	}
	else
	{
		ed = document.createElement(props[5] == 1 ? "textarea" : "input");
		ed.value = value;
		if (props[7] > 0)
			ed.maxLength = props[7];
	}
	g.Editing = { td: td, editor: ed, id: info.id, value: value, raw: raw != null, html: td.innerHTML };
	ed.style.width = "100%";
	ed.style.boxSizing = "border-box";
	ed.style.margin = "0";
	ed.onkeydown = function (evt) { return igtbl_editKey(evt || window.event, g.Id, 37); };
	ed.onkeyup = function (evt) { return igtbl_editKey(evt || window.event, g.Id, 38); };
	ed.onblur = function ()
	{
		if (g.Editing && g.Editing.editor == ed)
		{
			igtbl_endEdit(g, true);
			igtbl_postBackIfNeeded(g);
		}
	};
	td.innerHTML = "";
	td.appendChild(ed);
	ed.focus();
	if (ed.select)
		ed.select();
	igtbl_fireEvent(g, 3, info.id);
}

// The editor's keys: the EditKeyDown/EditKeyUp events; Enter (Ctrl+Enter in a textarea) commits, Escape cancels.
function igtbl_editKey(evt, gn, slot)
{
	var g = igtbl_grids[gn], ed = g ? g.Editing : null;
	if (evt.stopPropagation)
		evt.stopPropagation();
	evt.cancelBubble = true;
	if (!ed)
		return true;
	if (igtbl_fireEvent(g, slot, ed.id, evt.keyCode))
		return igtbl_cancelEvent(evt);
	if (slot == 38 || (evt.keyCode != 27 && (evt.keyCode != 13 || (ed.editor.tagName == "TEXTAREA" && !evt.ctrlKey))))
		return true;
	igtbl_endEdit(g, evt.keyCode == 13);
	igtbl_focusGrid(g);
	igtbl_postBackIfNeeded(g);
	return igtbl_cancelEvent(evt);
}

// Gives the keyboard back to the grid's frame once an editor closed by a key (the frame takes keys when activation is on).
function igtbl_focusGrid(g)
{
	var frame = document.getElementById(g.Id + "_main");
	if (frame && frame.tabIndex >= 0)
		frame.focus();
}

// Closes the open editor. A commit of a changed value sets the cell and records it; otherwise the cell gets its content back.
function igtbl_endEdit(g, commit)
{
	var ed = g.Editing;
	if (!ed)
		return;
	var el = ed.editor, value = el.value, text = el.tagName == "SELECT" ? (el.selectedIndex >= 0 ? el.options[el.selectedIndex].text : "") : value;
	if (commit && igtbl_fireEvent(g, 20, ed.id, value))
		return;
	g.Editing = null;
	ed.td.innerHTML = ed.html;
	if (commit && value != ed.value)
		igtbl_commitCell(g, ed, value, text);
	igtbl_fireEvent(g, 4, ed.id);
}

// Puts an edited value into its cell (text, uV, iDV) and records it, unless BeforeCellUpdate stops it.
function igtbl_commitCell(g, ed, value, text)
{
	var td = ed.td, info = igtbl_cellInfo(g, td), props = igtbl_colProps(g, info.band, info.column), data = value;
	if (props[4] != 3)
	{
		if (props[6])
			data = text = props[6] == 1 ? value.toLowerCase() : value.toUpperCase();
		if (!ed.raw && /^System\.(U?Int\d+|S?Byte|Single|Double|Decimal)$/.test(props[8]))
		{
			var seps = String(g.GridProps[43]).split("|");
			data = data.split(seps[0]).join("").split(seps[1]).join(".");
		}
	}
	if (igtbl_fireEvent(g, 16, info.id, data))
		return;
	if (props[10] && typeof igtbl_formatValue == "function")
		text = igtbl_formatValue(g, info.band, info.column, data);
	igtbl_setCellText(td, text);
	if (props[4] == 3)
		td.setAttribute("iDV", data);
	else if (td.getAttribute("uV") != null || text != data)
		td.setAttribute("uV", data);
	igtbl_cellChanged(g, td, data);
}

// Shows text in a cell, lines split by <br>, &nbsp; when empty.
function igtbl_setCellText(td, text)
{
	var lines = String(text).split("\n");
	td.innerHTML = text === "" ? "&nbsp;" : "";
	for (var i = 0; text !== "" && i < lines.length; i++)
	{
		if (i)
			td.appendChild(document.createElement("br"));
		td.appendChild(document.createTextNode(lines[i]));
	}
}

// Records a cell's new data value: ChangedCells (%01 for empty), or the callback under LoadOnDemand.Xml; then
// AfterCellUpdate and a submit when the server handles UpdateCell. A row being added submits when it is left instead.
function igtbl_cellChanged(g, td, value)
{
	var info = igtbl_cellInfo(g, td), adding = info.row.id == g.AddedRow;
	g.EditedRow = info.row.id;
	if (adding || g.GridProps[47] != 3 || typeof igtbl_xmlUpdateCell != "function" || !igtbl_xmlUpdateCell(g, td, value))
	{
		igtbl_recordChange(g, "ChangedCells", info.path, value === "" ? "%01" : igtbl_encode(value));
		if (!adding && igtbl_eventFlag(g, 0))
			igtbl_needPostBack(g);
	}
	igtbl_fireEvent(g, 0, info.id);
}

// After the active row or cell changed: leaving an edited or added row ends it, the floating button follows the active
// cell, and the add-new box enables the bands that may take a row under the active one.
function igtbl_activeChanged(g, oldRowId, oldCellId)
{
	if (oldRowId && oldRowId != g.ActiveRow)
		igtbl_rowLeft(g, oldRowId);
	igtbl_placeButton(g);
	if (typeof igtbl_enableAddNew == "function")
		igtbl_enableAddNew(g);
}

// Ends the update of a row that is left: BeforeRowUpdate, the callback under LoadOnDemand.Xml, else AfterRowUpdate
// and a submit when the server handles UpdateRow. A row added in the page ends its add instead.
function igtbl_rowLeft(g, rowId)
{
	var row = document.getElementById(rowId);
	if (rowId == g.AddedRow)
	{
		g.AddedRow = g.EditedRow = null;
		if (row && typeof igtbl_addedRowLeft == "function")
			igtbl_addedRowLeft(g, row);
		return;
	}
	if (rowId != g.EditedRow || !row)
		return;
	g.EditedRow = null;
	if (igtbl_fireEvent(g, 51, rowId) || (g.GridProps[47] == 3 && typeof igtbl_xmlUpdateRow == "function" && igtbl_xmlUpdateRow(g, row)))
		return;
	igtbl_fireEvent(g, 52, rowId);
	if (igtbl_eventFlag(g, 52))
		igtbl_needPostBack(g);
}

// A check box cell changed: the cell becomes active and ChangedCells records true or false.
function igtbl_chkBoxChange(evt, gn)
{
	var g = igtbl_grids[gn];
	if (!evt)
		evt = window.event;
	if (!g || g.Reverting || (evt.propertyName && evt.propertyName != "checked"))
		return;
	var box = igtbl_srcElement(evt), td = igtbl_getCellFromElement(g, box), row = td ? igtbl_getRowFromElement(g, td) : null;
	if (!row || igtbl_idType(g, row.id) != "r")
		return;
	var info = igtbl_cellInfo(g, td), value = box.checked ? "true" : "false";
	if (!igtbl_activate(g, row, td) || igtbl_fireEvent(g, 16, info.id, value))
	{
		g.Reverting = true;
		box.checked = !box.checked;
		g.Reverting = false;
		return;
	}
	if (td.getAttribute("uV") != null)
		td.setAttribute("uV", value);
	igtbl_cellChanged(g, td, value);
	igtbl_postBackIfNeeded(g);
}

// A cell button was clicked: a button in a cell (el) makes its cell active, the floating button G_bt stands for the
// active cell; ClickCellButton is called and, when the server handles it, CellButtonClick is posted with the cell.
function igtbl_colButtonClick(evt, gn, unused, el)
{
	var g = igtbl_grids[gn];
	var td = !g ? null : el ? igtbl_getCellFromElement(g, el) : g.ActiveCell ? igtbl_getCellById(g, g.ActiveCell) : null;
	if (!td)
		return;
	var info = igtbl_cellInfo(g, td), level = td.getAttribute("level");
	if (el)
		igtbl_activate(g, info.row, td);
	igtbl_fireEvent(g, 31, info.id);
	if (igtbl_eventFlag(g, 31))
		igtbl_needPostBack(g, "CellButtonClick:" + info.id + (level ? "\x05" + level : ""));
	igtbl_postBackIfNeeded(g);
}

// Shows the floating button G_bt over the active cell of a button column whose buttons show on activation; else hides it.
function igtbl_placeButton(g)
{
	var bt = document.getElementById(g.Id + "_bt");
	if (!bt)
		return;
	var td = g.ActiveCell ? igtbl_getCellById(g, g.ActiveCell) : null, info = td ? igtbl_cellInfo(g, td) : null;
	var props = info ? igtbl_colProps(g, info.band, info.column) : null;
	bt.style.display = props && props[4] == 2 && props[16] == 2 ? "" : "none";
	if (bt.style.display || !bt.offsetParent)
		return;
	var r = td.getBoundingClientRect(), p = bt.offsetParent, pr = p.getBoundingClientRect();
	bt.value = igtbl_cellText(td);
	bt.style.left = (r.left - pr.left - p.clientLeft) + "px";
	bt.style.top = (r.top - pr.top - p.clientTop) + "px";
	bt.style.width = r.width + "px";
	bt.style.height = r.height + "px";
}

// #endregion

// #region Resizing

// Makes a drag the grid's current one (g.Drag), and follows the mouse outside the grid's frame until the button is released.
function igtbl_startDrag(g, evt, drag)
{
	var main = document.getElementById(g.Id + "_main");
	function move(e)
	{
		if (g.Drag == drag && !main.contains(igtbl_srcElement(e)))
			drag.move(e);
	}
	function up(e)
	{
		document.removeEventListener("mousemove", move, false);
		document.removeEventListener("mouseup", up, false);
		if (g.Drag == drag)
			igtbl_tableMouseUp(e, g.Id);
	}
	g.Drag = drag;
	document.addEventListener("mousemove", move, false);
	document.addEventListener("mouseup", up, false);
	if (evt.preventDefault)
		evt.preventDefault();
}

// True when the mouse is within a few pixels of an element's right border, or of its bottom border.
function igtbl_nearBorder(el, evt, bottom)
{
	var r = el.getBoundingClientRect();
	return bottom ? evt.clientY >= r.bottom - 4 && evt.clientY <= r.bottom + 1 : evt.clientX >= r.right - 4 && evt.clientX <= r.right + 1;
}

// True when a header's column is sized by drag: its AllowResize, else the band's or the grid's column sizing, is Free.
function igtbl_columnSizable(g, th)
{
	if (igtbl_idType(g, th.id) != "c")
		return false;
	var bc = igtbl_idPath(g, th.id).split("_"), props = igtbl_colProps(g, bc[0], bc[1]);
	return (props && props[14] ? props[14] : igtbl_bandProp(g, bc[0], 2, 3)) == 2;
}

// True when a row is sized by drag: the band's, else the grid's, row sizing is Free.
function igtbl_rowSizable(g, row)
{
	return igtbl_bandProp(g, igtbl_bandNo(g, row), 31, 24) == 2;
}

// Starts a drag from a header: a column resize at the right border of a sizable header; otherwise, when
// ig_WebGrid_gb.js is loaded, a move or group-by drag.
function igtbl_headerDragStart(g, evt, el)
{
	if (evt.button)
		return;
	if (igtbl_columnSizable(g, el) && igtbl_nearBorder(el, evt, false))
		igtbl_startDrag(g, evt, igtbl_columnResize(g, evt, el));
	else if (typeof igtbl_headerMoveStart == "function")
		igtbl_headerMoveStart(g, evt, el);
}

// The drag that resizes a header's column; at its end BeforeColumnSizeChange may undo it, else ResizedColumns records the
// width and AfterColumnSizeChange is called.
function igtbl_columnResize(g, evt, th)
{
	var x0 = evt.clientX, w0 = th.offsetWidth, w = w0, cols = igtbl_columnCols(g, th), old = [], i;
	for (i = 0; i < cols.length; i++)
		old.push(cols[i].getAttribute("width"));
	return {
		move: function (e)
		{
			w = Math.max(1, w0 + e.clientX - x0);
			for (var i = 0; i < cols.length; i++)
				cols[i].setAttribute("width", w + "px");
		},
		end: function (e)
		{
			if (w == w0)
				return;
			if (igtbl_fireEvent(g, 18, th.id, w))
			{
				for (var i = 0; i < cols.length; i++)
					cols[i].setAttribute("width", old[i] || "");
				return;
			}
			igtbl_recordChange(g, "ResizedColumns", igtbl_idPath(g, th.id), w);
			igtbl_layoutFixed(g);
			igtbl_fireEvent(g, 2, th.id, w);
		}
	};
}

// The col elements of a header's column: the one at its position in each table of its band, on the same side of the
// fixed layout (where each row of the non-fixed side has its own table in a G_drs div).
function igtbl_columnCols(g, th)
{
	var band = igtbl_bandNo(g, th), drs = g.Id + "_drs", k = th.cellIndex, cols = [];
	var inner = igtbl_climb(g, th, function (e) { return e.tagName == "TABLE"; }).parentNode.id == drs;
	var tables = document.getElementById(g.Id + "_main").getElementsByTagName("table");
	for (var i = 0; i < tables.length; i++)
	{
		var t = tables[i], cg = t.firstElementChild;
		if ((t.parentNode.id == drs) != inner || (!inner && t.getAttribute("bandNo") == null) || igtbl_bandNo(g, t) != band)
			continue;
		if (cg && cg.tagName == "COLGROUP" && cg.children[k])
			cols.push(cg.children[k]);
	}
	return cols;
}

// Starts a row resize when the mouse went down at the bottom border of a row selector and the band sizes rows Free; at its
// end BeforeRowSizeChange may undo it, else ResizedRows records the height and AfterRowSizeChange is called.
function igtbl_rowResizeStart(g, evt, row)
{
	var sel = igtbl_climb(g, igtbl_srcElement(evt), function (e) { return e.tagName == "TD"; });
	if (evt.button || !sel || !igtbl_rowSizable(g, row) || !igtbl_nearBorder(sel, evt, true))
		return false;
	var y0 = evt.clientY, h0 = row.offsetHeight, h = h0, old = row.style.height;
	var t = igtbl_idType(g, row.id), inner = document.getElementById(g.Id + "_" + (t == "anr" ? "anfr" : "nfr") + row.id.substr(g.Id.length + 1 + t.length));
	function size(height)
	{
		row.style.height = height;
		if (inner)
			inner.style.height = height;
	}
	igtbl_startDrag(g, evt, {
		move: function (e)
		{
			h = Math.max(1, h0 + e.clientY - y0);
			size(h + "px");
		},
		end: function (e)
		{
			if (h == h0)
				return;
			if (igtbl_fireEvent(g, 28, row.id))
			{
				size(old);
				return;
			}
			igtbl_recordChange(g, "ResizedRows", igtbl_rowLevel(g, row), h);
			igtbl_layoutFixed(g);
			igtbl_fireEvent(g, 12, row.id, h);
		}
	});
	return true;
}

// Shows the resize cursor over the right border of a sizable header and the bottom border of a sizable row's selector.
function igtbl_resizeCursor(g, evt)
{
	var el = igtbl_srcElement(evt), th = igtbl_getHeaderFromElement(g, el), hit = th ? null : igtbl_bodyHit(g, el), target = null, cursor = "";
	if (th && igtbl_idType(g, th.id) == "c")
	{
		target = th;
		if (igtbl_columnSizable(g, th) && igtbl_nearBorder(th, evt, false))
			cursor = "e-resize";
	}
	else if (hit && hit.type == "selector")
	{
		target = hit.el;
		if (igtbl_rowSizable(g, hit.row) && igtbl_nearBorder(hit.el, evt, true))
			cursor = "n-resize";
	}
	if (g.CursorEl && g.CursorEl != target)
		g.CursorEl.style.cursor = "";
	if (target)
		target.style.cursor = cursor;
	g.CursorEl = target;
}

// #endregion

// #region Filtering

// A cell's value: its raw value (uV) where the server wrote one, a check box's state as the server writes a bool, else
// its text.
function igtbl_cellValue(td)
{
	var v = td.getAttribute("uV"), box = td.getElementsByTagName("input")[0];
	if (v == null && box && box.type == "checkbox")
		return box.checked ? "True" : "False";
	return v != null ? v : igtbl_cellText(td).replace(/^\s+|\s+$/g, "");
}

// The tables (G_G, G_t<path>) that hold a band's rows.
function igtbl_bandTables(g, band)
{
	var tables = document.getElementById(g.Id + "_main").getElementsByTagName("table"), list = [];
	for (var i = 0; i < tables.length; i++)
		if (tables[i].getAttribute("bandNo") == String(band))
			list.push(tables[i]);
	return list;
}

// The data rows of tables, each with its child rows' row (G_rh) when there is one.
function igtbl_tableRows(g, tables)
{
	var list = [];
	for (var i = 0; i < tables.length; i++)
		for (var b = 0; b < tables[i].tBodies.length; b++)
		{
			var rows = tables[i].tBodies[b].rows;
			for (var j = 0; j < rows.length; j++)
				if (igtbl_idType(g, rows[j].id) == "r")
				{
					var next = rows[j + 1], rh = next && igtbl_idType(g, next.id) == "rh" ? next : null;
					list.push({ row: rows[j], rh: rh });
				}
		}
	return list;
}

// Compares two cell values: as numbers when both are numbers, else as text.
function igtbl_compareValues(a, b)
{
	if (a !== "" && b !== "" && isFinite(a) && isFinite(b))
		return a - b;
	return String(a).localeCompare(String(b));
}

// Whether a value passes a filter [operator, value]: 1 Equals, 2 NotEquals, 3-6 less or greater, 9 Empty, 10 NotEmpty.
function igtbl_filterMatch(f, v)
{
	var op = f[0], c = op == 9 || op == 10 ? 0 : igtbl_compareValues(v, f[1]);
	return op == 1 ? c == 0 : op == 2 ? c != 0 : op == 3 ? c < 0 : op == 4 ? c <= 0 : op == 5 ? c > 0 : op == 6 ? c >= 0 :
		op == 9 ? v == "" : op == 10 ? v != "" : true;
}

// Where a column's filter applies: the band's tables (AllRowsInBand), or the table of the header clicked (SiblingRowsOnly).
// Its filters, by column, start from those the server rendered (Bands[62], XmlGridProps[14]).
function igtbl_filterScope(g, band, img)
{
	var b = g.Bands[band] || g.Bands[0], table = igtbl_climb(g, img, function (e) { return e.getAttribute("bandNo") != null; });
	var sibling = b[65] == "2" && table, key = sibling ? table.id : "band" + band, i, j, f;
	g.Filters = g.Filters || {};
	var scope = { tables: sibling ? [table] : igtbl_bandTables(g, band), table: sibling ? table : null, filters: g.Filters[key] };
	if (!scope.filters)
	{
		scope.filters = g.Filters[key] = {};
		if (sibling)
			for (i = 0, f = g.XmlProps[14] || []; i < f.length; i++)
			{
				if (f[i] && f[i][0] == table.id)
					scope.filters[igtbl_idPath(g, f[i][1]).split("_")[1]] = [f[i][2], f[i][3]];
			}
		else
			for (i = 0, f = b[62] || []; i < f.length; i++)
				for (j = 0; j < f[i][1].length; j++)
					scope.filters[igtbl_idPath(g, f[i][0]).split("_")[1]] = [f[i][1][j][0], unescape(f[i][1][j][1].replace(/\+/g, " "))];
	}
	return scope;
}

// Opens the filter list under a column's filter image: the All, Empty and NonEmpty entries the band shows, then the
// distinct values of the column in the rows the filter applies to. Under LoadOnDemand.Xml the server fills it
// (FilterDropFill, with the parent row for a SiblingRowsOnly child band) where its answer holds values.
function igtbl_showFilterOptions(colId, evt)
{
	var g = igtbl_grids[colId.split("_")[0]], img = igtbl_srcElement(evt);
	if (!g || !img)
		return;
	igtbl_closeFilterList(g);
	var bc = igtbl_idPath(g, colId).split("_"), band = parseInt(bc[0], 10), col = parseInt(bc[1], 10);
	var b = g.Bands[band] || g.Bands[0], scope = igtbl_filterScope(g, band, img), rows = igtbl_tableRows(g, scope.tables);
	if (igtbl_fireEvent(g, 57, colId))
		return;
	igtbl_fireEvent(g, 58, colId);
	var entries = [], values = [], seen = {}, i;
	if (b[56] == 1)
		entries.push([0, "", b[59] || "(All)"]);
	if (b[57] == 1)
		entries.push([9, "", b[60] || "(Empty)"]);
	if (b[58] == 1)
		entries.push([10, "", b[61] || "(NonEmpty)"]);
	for (i = 0; i < rows.length; i++)
	{
		var td = igtbl_getCellByColumn(g, rows[i].row, col), v = td ? igtbl_cellValue(td) : "";
		if (v !== "" && !seen["$" + v])
		{
			seen["$" + v] = true;
			values.push([1, v, igtbl_cellText(td) || v]);
		}
	}
	values.sort(function (x, y) { return igtbl_compareValues(x[1], y[1]); });
	var parent = igtbl_filterParent(g, scope), fill = [bc.join("_")];
	if (parent && band > 0)
		fill.push(igtbl_xmlKeys(parent), parent.id, "", igtbl_rowLevel(g, parent));
	if (g.GridProps[47] == 3 && typeof igtbl_sendXml == "function" && igtbl_sendXml(g, "FilterDropFill\x01" + fill.join("\x01"), null, function (g, answer)
	{
		// The answer lists the entries the band shows first, then the values.
		var fc = answer && answer.xml ? igtbl_xmlChild(answer.xml, "FilterConditions") : null, conditions = fc ? fc.getElementsByTagName("Condition") : [], filled = [];
		for (var i = entries.length; i < conditions.length; i++)
			filled.push([1, conditions[i].textContent, conditions[i].textContent]);
		igtbl_openFilterList(g, colId, img, scope, rows, entries.concat(filled.length ? filled : values));
	}))
		return;
	igtbl_openFilterList(g, colId, img, scope, rows, entries.concat(values));
}

// Shows the entries of a filter list under the column's filter image.
function igtbl_openFilterList(g, colId, img, scope, rows, entries)
{
	var list = document.createElement("div"), r = img.getBoundingClientRect();
	list.id = g.Id + "_filterList";
	list.className = g.GridProps[62] || "";
	list.style.cssText = "position:absolute;z-index:10000;background:window;color:windowtext;border:1px solid;cursor:default;padding:1px;white-space:nowrap;";
	list.style.left = (r.left + window.pageXOffset) + "px";
	list.style.top = (r.bottom + window.pageYOffset) + "px";
	for (var i = 0; i < entries.length; i++)
	{
		var item = document.createElement("div");
		item.appendChild(document.createTextNode(entries[i][2] || "\u00a0"));
		item.style.padding = "1px 4px";
		item.onmouseover = function () { this.style.background = "highlight"; this.style.color = "highlighttext"; };
		item.onmouseout = function () { this.style.background = this.style.color = ""; };
		item.onclick = igtbl_filterChoice(g, colId, img, scope, rows, entries[i]);
		list.appendChild(item);
	}
	igtbl_fireEvent(g, 61, colId);
	document.body.appendChild(list);
	g.FilterList = { el: list, colId: colId, close: function (e)
	{
		if (!list.contains(igtbl_srcElement(e)))
			igtbl_closeFilterList(g);
	} };
	document.addEventListener("mousedown", g.FilterList.close, false);
	igtbl_fireEvent(g, 60, colId);
}

// The row whose child rows a SiblingRowsOnly filter applies to, or null.
function igtbl_filterParent(g, scope)
{
	var path = scope.table && scope.table.id != "G_" + g.Id ? scope.table.id.substr(g.Id.length + 2) : null;
	return path ? document.getElementById(g.Id + "_r" + path) || document.getElementById(g.Id + "_sgr" + path) : null;
}

// Closes the open filter list, calling BeforeFilterClosed and AfterFilterClosed.
function igtbl_closeFilterList(g)
{
	var fl = g.FilterList;
	if (!fl)
		return;
	igtbl_fireEvent(g, 59, fl.colId);
	g.FilterList = null;
	document.removeEventListener("mousedown", fl.close, false);
	fl.el.parentNode.removeChild(fl.el);
	igtbl_fireEvent(g, 62, fl.colId);
}

// The click handler of a filter list entry [operator, value, text]: between BeforeRowFilterApplied and AfterRowFilterApplied,
// hides the rows that do not pass the scope's filters, shows the filter-applied image while a filter is set and records
// FilterColumn with the client marker; a column that filters on the server (Columns[20] 3) submits it.
function igtbl_filterChoice(g, colId, img, scope, rows, entry)
{
	return function ()
	{
		igtbl_closeFilterList(g);
		if (igtbl_fireEvent(g, 63, colId))
			return;
		var bc = igtbl_idPath(g, colId), band = parseInt(bc.split("_")[0], 10), col = parseInt(bc.split("_")[1], 10), i;
		if (entry[0])
			scope.filters[col] = entry;
		else
			delete scope.filters[col];
		for (i = 0; i < rows.length; i++)
		{
			var show = true, row = rows[i].row, rh = rows[i].rh;
			for (var c in scope.filters)
			{
				var td = igtbl_getCellByColumn(g, row, parseInt(c, 10));
				if (td && !igtbl_filterMatch(scope.filters[c], igtbl_cellValue(td)))
					show = false;
			}
			row.style.display = show ? "" : "none";
			if (rh && !show && rh.style.display != "none")
			{
				rh.setAttribute("igtblFiltered", "1");
				rh.style.display = "none";
			}
			else if (rh && show && rh.getAttribute("igtblFiltered"))
			{
				rh.removeAttribute("igtblFiltered");
				rh.style.display = "";
			}
		}
		img.src = entry[0] ? g.GridProps[65] : g.GridProps[64];
		var parent = igtbl_filterParent(g, scope);
		igtbl_recordChange(g, "FilterColumn", bc, igtbl_encode(entry[0] + "\x01" + entry[1] + "\x01" + (parent ? igtbl_rowLevel(g, parent) : "") + "\x01\x01client"));
		igtbl_layoutFixed(g);
		igtbl_fireEvent(g, 64, colId);
		var props = igtbl_colProps(g, band, col);
		if (props && props[20] == 3)
		{
			igtbl_needPostBack(g);
			igtbl_postBackIfNeeded(g);
		}
	};
}

// #endregion

// #region Fixed headers and the fixed and virtual layout

// The pin image of a column header: posts Unfix for a pinned column (the image GridProps[55]), else Fix.
function igtbl_fixedClick(evt)
{
	var img = igtbl_srcElement(evt), th = img;
	while (th && !(th.tagName == "TH" && /_c_\d+_\d+$/.test(th.id)))
		th = th.parentNode;
	var g = th ? igtbl_grids[th.id.split("_")[0]] : null;
	if (!g)
		return;
	var bc = igtbl_idPath(g, th.id).split("_");
	igtbl_needPostBack(g, (img.getAttribute("src") == g.GridProps[55] ? "Unfix:" : "Fix:") + bc[0] + ":" + bc[1]);
	igtbl_postBackIfNeeded(g);
	return igtbl_cancelEvent(evt);
}

// The G_drs divs of the fixed layout: the non-fixed part of the header and of each row.
function igtbl_drsDivs(g)
{
	var divs = document.getElementById(g.Id + "_div").getElementsByTagName("div"), list = [];
	for (var i = 0; i < divs.length; i++)
		if (divs[i].id == g.Id + "_drs")
			list.push(divs[i]);
	return list;
}

// Gives the columns of the G_drs tables, which the server renders with fixed layout, the widths it left empty: that of the
// same column in another table of the band, else the widest cell, so that each row's table lines up with the header's.
function igtbl_fixedColumnWidths(g, drs)
{
	var bands = {}, band, i, j, t;
	for (i = 0; i < drs.length; i++)
		if ((t = drs[i].getElementsByTagName("table")[0]) && t.firstElementChild && t.firstElementChild.tagName == "COLGROUP")
			(bands[igtbl_bandNo(g, t)] = bands[igtbl_bandNo(g, t)] || []).push(t);
	for (band in bands)
	{
		var tables = bands[band], widths = [], open = [], cols;
		for (i = 0; i < tables.length; i++)
			for (j = 0, cols = tables[i].firstElementChild.children; j < cols.length; j++)
				widths[j] = widths[j] || cols[j].getAttribute("width");
		for (j = 0; j < widths.length; j++)
			if (!widths[j])
				open.push(j);
		for (i = 0; open.length && i < tables.length; i++)
		{
			tables[i].style.tableLayout = "auto";
			tables[i].style.width = "max-content";
		}
		for (j = 0; j < open.length; j++)
		{
			var w = 0;
			for (i = 0; i < tables.length; i++)
			{
				var cell = tables[i].rows.length ? tables[i].rows[0].cells[open[j]] : null;
				if (cell)
					w = Math.max(w, Math.ceil(cell.getBoundingClientRect().width));
			}
			widths[open[j]] = w + "px";
		}
		for (i = 0; i < tables.length; i++)
		{
			tables[i].style.tableLayout = "fixed";
			tables[i].style.width = "";
			for (j = 0, cols = tables[i].firstElementChild.children; j < cols.length; j++)
				if (!cols[j].getAttribute("width"))
					cols[j].setAttribute("width", widths[j]);
		}
	}
}

// Lays out a fixed-header or virtual grid, whose table sits in a 0x0 G_div: the spacer in the scroll area G_divscr takes
// the content's size (placed absolutely, so that it does not widen the grid), the scroll area the grid's size (the
// content's where the grid sets none), and G_div covers the scroll area's client part. Each G_drs is as wide as what it
// shows of the non-fixed columns and, where its percent height left it lower than its table (the header's, in a page
// without a doctype), as high as its table.
function igtbl_layoutFixed(g)
{
	var scr = document.getElementById(g.Id + "_divscr"), div = document.getElementById(g.Id + "_div");
	var table = document.getElementById("G_" + g.Id), main = document.getElementById(g.Id + "_main");
	if (!scr || !div || !table)
		return;
	var spacer = scr.firstChild, drs = igtbl_drsDivs(g), i;
	igtbl_fixedColumnWidths(g, drs);
	for (i = 0; i < drs.length; i++)
	{
		drs[i].style.width = "100%";
		if (drs[i].clientHeight < drs[i].scrollHeight)
			drs[i].style.height = "auto";
	}
	if (g.FixedHeight == null)
		g.FixedHeight = scr.style.height;
	spacer.style.position = "absolute";
	div.style.width = div.style.height = "0px";
	table.style.width = "max-content";
	spacer.style.width = table.offsetWidth + "px";
	scr.style.width = main.style.width ? "100%" : spacer.style.width;
	table.style.width = "100%";
	for (i = 0; i < 2; i++)
	{
		div.style.width = scr.clientWidth + "px";
		spacer.style.height = table.offsetHeight + "px";
		if (!g.FixedHeight)
			scr.style.height = table.offsetHeight + scr.offsetHeight - scr.clientHeight + "px";
	}
	div.style.height = scr.clientHeight + "px";
	div.style.marginTop = -scr.offsetHeight + "px";
	div.style.marginBottom = scr.offsetHeight - scr.clientHeight + "px";
	var right = div.getBoundingClientRect().left + scr.clientWidth;
	for (i = 0; i < drs.length; i++)
		drs[i].style.width = Math.max(0, right - drs[i].getBoundingClientRect().left) + "px";
	igtbl_scrollFixed(g, scr);
}

// Lays out the fixed or virtual grid at startup, again when the window is resized, and restores its scroll position.
function igtbl_initFixed(g)
{
	var scr = document.getElementById(g.Id + "_divscr");
	igtbl_layoutFixed(g);
	if (scr && (g.XmlProps[9] || g.XmlProps[10]))
	{
		scr.scrollLeft = g.XmlProps[9];
		scr.scrollTop = g.XmlProps[10];
	}
	window.addEventListener("resize", function () { igtbl_layoutFixed(g); }, false);
}

// Shows the part of the content that the scroll area's position points at: the table moves up by its scrollTop, and each
// G_drs (or, without fixed columns, the table) scrolls left by its scrollLeft.
function igtbl_scrollFixed(g, div)
{
	var table = document.getElementById("G_" + g.Id), drs = igtbl_drsDivs(g);
	if (!table)
		return;
	table.style.top = -div.scrollTop + "px";
	table.style.left = drs.length ? "0px" : -div.scrollLeft + "px";
	for (var i = 0; i < drs.length; i++)
		drs[i].scrollLeft = div.scrollLeft;
}

// Keeps the wrapper of the scroll area and the spacer at scroll 0.
function igtbl_onScrollFixed(evt, gn)
{
	var el = igtbl_srcElement(evt);
	if (el && (el.scrollLeft || el.scrollTop))
		el.scrollLeft = el.scrollTop = 0;
}

// Lays out the fixed or virtual grid again.
function igtbl_onResizeFixed(evt, gn)
{
	var g = igtbl_grids[gn];
	if (g)
		igtbl_layoutFixed(g);
}

// The mouse wheel over the table, which covers the scroll area: scrolls the scroll area.
function igtbl_mouseWheel(evt, gn)
{
	var scr = document.getElementById(gn + "_divscr");
	if (!scr)
		return;
	var top = scr.scrollTop, d = evt.deltaY != null ? evt.deltaY * (evt.deltaMode == 1 ? 16 : 1) : -(evt.wheelDelta || 0) / 3;
	scr.scrollTop += d;
	if (scr.scrollTop != top)
		return igtbl_cancelEvent(evt);
}

// #endregion
