// Header drags (CLIENT.md §6 "Headers", B19): loaded with OutlookGroupBy or column moving. A header dropped on another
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
	var to = parseInt(igtbl_idPath(g, target.id).split("_")[1], 10), order = igtbl_columnOrder(g, band);
	var p = order.indexOf(from), rest = order.slice(0, p).concat(order.slice(p + 1)), q = rest.indexOf(to) + (after ? 1 : 0);
	if (p == q || igtbl_fireEvent(g, 17, th.id))
		return;
	rest.splice(q, 0, from);
	g.ColumnOrder[band] = rest;
	if ((g.Bands[band] || g.Bands[0])[39] == 2)
		igtbl_moveCells(g, band, from, to, after);
	else
		igtbl_needPostBack(g);
	igtbl_recordChange(g, "ColumnMove", band + "_" + p, q);
	igtbl_fireEvent(g, 1, th.id);
}

// The server's order of a band's columns as the page's column numbers, changed by the moves made so far.
function igtbl_columnOrder(g, band)
{
	g.ColumnOrder = g.ColumnOrder || {};
	if (!g.ColumnOrder[band])
	{
		var ths = document.getElementById(g.Id + "_main").getElementsByTagName("th"), n = 0, order = g.ColumnOrder[band] = [];
		for (var i = 0; i < ths.length; i++)
			if (ths[i].id.indexOf(g.Id + "_c_" + band + "_") == 0)
				n = Math.max(n, parseInt(ths[i].getAttribute("columnNo"), 10) + 1);
		while (order.length < n)
			order.push(order.length);
	}
	return g.ColumnOrder[band];
}

// Moves the cells of a column before or after those of another, with their col elements, in the header, footer and data
// rows of every table of the band.
function igtbl_moveCells(g, band, from, to, after)
{
	var tables = igtbl_bandTables(g, band), pairs = [], moved = [], i, j;
	for (i = 0; i < tables.length; i++)
	{
		var t = tables[i], rows = [];
		if (t.tHead && t.tHead.rows.length)
			rows.push(t.tHead.rows[t.tHead.rows.length - 1]);
		if (t.tFoot)
			for (j = 0; j < t.tFoot.rows.length; j++)
				rows.push(t.tFoot.rows[j]);
		for (j = 0; j < t.tBodies.length; j++)
			for (var k = 0; k < t.tBodies[j].rows.length; k++)
				if (/^(r|anr)$/.test(igtbl_idType(g, t.tBodies[j].rows[k].id)))
					rows.push(t.tBodies[j].rows[k]);
		for (j = 0; j < rows.length; j++)
		{
			var a = igtbl_getCellByColumn(g, rows[j], from), b = igtbl_getCellByColumn(g, rows[j], to);
			if (a && b && a.parentNode == b.parentNode)
				pairs.push([a, b]);
		}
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
