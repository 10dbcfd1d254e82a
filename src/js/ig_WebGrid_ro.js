// The script of the read-only levels LevelOne and LevelTwo: expanding rows, sorting on the
// server by a header click and sizing columns in the page. Only this file (and ig_WebGrid_ro2.js at LevelTwo)
// loads at these levels, so it stands alone. The server writes igtblro_initGrid inline.

// The header the mouse went down on, and the column being sized: { th, x, width }.
var igtblro_down = null;
var igtblro_drag = null;

// Shows or hides a row's child rows and swaps its expansion image.
function igtblro_toggleRow(gn, rowId, srcExpand, srcCollapse)
{
	var row = document.getElementById(rowId), hidden = document.getElementById(gn + "_rh" + rowId.substr(gn.length + 2));
	if (!row || !hidden)
		return;
	var show = hidden.style.display == "none";
	hidden.style.display = show ? "" : "none";
	var imgs = row.getElementsByTagName("img");
	for (var i = 0; i < imgs.length; i++)
		if (String(imgs[i].getAttribute("onclick")).indexOf("igtblro_toggleRow") >= 0)
			imgs[i].src = show ? srcCollapse : srcExpand;
}

// The header cell an event happened in.
function igtblro_header(evt)
{
	var el = evt.target || evt.srcElement;
	while (el && el.tagName != "TH")
		el = el.parentNode;
	return el;
}

// True when the mouse is on the right border of a header that may be sized.
function igtblro_atBorder(th, evt)
{
	return th != null && th.getAttribute("resizable") == "true" && evt.clientX >= th.getBoundingClientRect().right - 4;
}

// Remembers the header pressed; on a sizable header's right border, starts sizing its column.
function igtblro_headerClickDown(evt)
{
	var th = igtblro_header(evt);
	igtblro_down = th;
	if (!igtblro_atBorder(th, evt))
		return true;
	igtblro_drag = { th: th, x: evt.clientX, width: th.offsetWidth };
	if (evt.preventDefault)
		evt.preventDefault();
	return false;
}

// A click on a header with "sortable" posts "Sort:b_c" to the grid.
function igtblro_headerClickUp(evt, uniqueId)
{
	var th = igtblro_header(evt), down = igtblro_down;
	igtblro_down = null;
	if (!igtblro_drag && th && th == down && th.getAttribute("sortable"))
		__doPostBack(uniqueId, "Sort:" + th.getAttribute("sortable"));
}

// Shows the sizing cursor on a sizable header's right border.
function igtblro_headerMouseMove(evt)
{
	var th = igtblro_header(evt);
	if (th && !igtblro_drag)
		th.style.cursor = igtblro_atBorder(th, evt) ? "col-resize" : "";
}

// Sizes the column while the mouse moves with the button down.
function igtblro_tableMouseMove(evt, gn)
{
	if (igtblro_drag && evt.buttons === 0)
		igtblro_drag = null;
	if (!igtblro_drag)
		return;
	var width = Math.max(1, igtblro_drag.width + evt.clientX - igtblro_drag.x), ths = document.getElementsByTagName("th");
	// The column's header is repeated in each table of its band (and in the stationary header): size them all.
	for (var i = 0; i < ths.length; i++)
		if (ths[i].id == igtblro_drag.th.id)
		{
			var table = ths[i].parentNode.parentNode.parentNode, group = table.getElementsByTagName("colgroup")[0];
			if (group && group.getElementsByTagName("col")[ths[i].cellIndex])
				group.getElementsByTagName("col")[ths[i].cellIndex].width = width;
			ths[i].style.width = width + "px";
		}
}

// Ends sizing a column; at LevelTwo the stationary header then takes the widths the rows took.
function igtblro_tableMouseUp(evt, gn)
{
	if (igtblro_drag && typeof igtblro_onScrollResize == "function")
		igtblro_onScrollResize(gn);
	igtblro_drag = null;
}
