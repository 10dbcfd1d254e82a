// The script of the read-only LevelTwo: the stationary header and footer follow the rows.

// Keeps the stationary header and footer (G_hdiv, G_fdiv) in line with the rows: the same horizontal scroll and
// the width of the rows' table and the column widths of its first row.
function igtblro_onScrollResize(gn)
{
	var div = document.getElementById(gn + "_div"), body = document.getElementById("G_" + gn);
	var first = body && body.tBodies[0] ? body.tBodies[0].rows[0] : null;
	var margins = [document.getElementById(gn + "_hdiv"), document.getElementById(gn + "_fdiv")];
	for (var i = 0; i < margins.length; i++)
	{
		if (!margins[i] || !div || !body)
			continue;
		var table = margins[i].getElementsByTagName("table")[0], group = margins[i].getElementsByTagName("colgroup")[0];
		var cols = group ? group.getElementsByTagName("col") : [];
		for (var c = 0; first && c < cols.length && c < first.cells.length; c++)
			cols[c].width = first.cells[c].offsetWidth;
		if (table)
			table.style.width = body.offsetWidth + "px";
		margins[i].scrollLeft = div.scrollLeft;
	}
}
