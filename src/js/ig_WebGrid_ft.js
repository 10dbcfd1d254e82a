// Column formats on the client (Columns[10]): loaded when a column has a Format. The editing code shows an
// edited value in such a column through igtbl_formatValue, as the server's String.Format would write it.

// The text of a value in a column with a Format: the date and time patterns that the server sends formatted (MM/dd/yyyy,
// MM/dd/yy, hh:mm, HH:mm, hh:mm tt, and the like), the numeric formats N, F and D with an optional precision, and the
// custom patterns 0, 0.00, #,##0 and #,##0.00, with the server's separators (GridProps[43]). Anything else stays as it is.
function igtbl_formatValue(g, band, col, value)
{
	var props = igtbl_colProps(g, band, col), fmt = props ? props[10] : "", s = value == null ? "" : String(value), m;
	if (!fmt || s === "")
		return s;
	if (/^[yMdHhmst:\/ .-]+$/.test(fmt) && /[yMdHhm]/.test(fmt))
	{
		var d = new Date(s);
		if (isNaN(d.getTime()))
			return s;
		var parts = { yyyy: d.getFullYear(), yy: igtbl_formatPad(d.getFullYear() % 100, 2), MM: igtbl_formatPad(d.getMonth() + 1, 2),
			M: d.getMonth() + 1, dd: igtbl_formatPad(d.getDate(), 2), d: d.getDate(), HH: igtbl_formatPad(d.getHours(), 2), H: d.getHours(),
			hh: igtbl_formatPad(d.getHours() % 12 || 12, 2), h: d.getHours() % 12 || 12, mm: igtbl_formatPad(d.getMinutes(), 2),
			ss: igtbl_formatPad(d.getSeconds(), 2), tt: d.getHours() < 12 ? "AM" : "PM" };
		return fmt.replace(/yyyy|yy|MM|M|dd|d|HH|H|hh|h|mm|ss|tt/g, function (t) { return parts[t]; });
	}
	if (!isFinite(s))
		return s;
	var n = parseFloat(s), seps = String(g.GridProps[43] || ",|.").split("|");
	if ((m = /^([NFD])(\d*)$/i.exec(fmt)))
	{
		var kind = m[1].toUpperCase();
		if (kind == "D")
			return (n < 0 ? "-" : "") + igtbl_formatPad(Math.abs(Math.round(n)), m[2] === "" ? 1 : +m[2]);
		return igtbl_formatNumber(n, m[2] === "" ? 2 : +m[2], kind == "N", seps);
	}
	if ((m = /^(#,##)?0(\.(0+))?$/.exec(fmt)))
		return igtbl_formatNumber(n, m[3] ? m[3].length : 0, !!m[1], seps);
	return s;
}

// A whole number with leading zeros up to a length.
function igtbl_formatPad(n, length)
{
	var s = String(n);
	while (s.length < length)
		s = "0" + s;
	return s;
}

// A number with a number of decimals, its thousands grouped when group is set, with the separators [group, decimal].
function igtbl_formatNumber(n, decimals, group, seps)
{
	var parts = Math.abs(n).toFixed(decimals).split("."), whole = parts[0];
	if (group)
		whole = whole.replace(/\B(?=(\d{3})+$)/g, seps[0]);
	return (n < 0 && +parts.join("") ? "-" : "") + whole + (parts[1] ? seps[1] + parts[1] : "");
}
