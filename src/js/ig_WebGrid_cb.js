// The grid's XML callbacks: with LoadOnDemand.Xml, child rows and the rows of a Virtual grid
// load by callback, and edits go to the server by callback. Firefox-type agents get the grid frame as HTML,
// others XML. Loaded for every editable grid, before ig_WebGrid.js.

// #region Sending and answers

// The server's XmlHTTPRequestType of each command, for BeforeXmlHttpRequest.
var igtbl_xmlTypes = { LODXml: 0, NeedMoreRows: 2, UpdateCell: 4, UpdateRow: 5, AddNewRow: 6, DeleteRow: 7, FilterDropFill: 9 };

// Queues a command for the server; apply(g, answer) gets the answer (null when the request failed).
// False when BeforeXmlHttpRequest stopped it. One request is out at a time, so answers come in order.
function igtbl_sendXml(g, command, rowId, apply)
{
	if (igtbl_fireEvent(g, 53, igtbl_xmlTypes[command.split("\x01")[0]]))
		return false;
	if (!g.XmlQueue)
		g.XmlQueue = [];
	g.XmlQueue.push({ command: command, rowId: rowId, apply: apply });
	if (g.XmlQueue.length == 1)
		igtbl_postXml(g);
	return true;
}

// Whether a command of the name for the row waits in the queue.
function igtbl_xmlPending(g, name, rowId)
{
	for (var i = 0; g.XmlQueue && i < g.XmlQueue.length; i++)
		if (g.XmlQueue[i].command.split("\x01")[0] == name && g.XmlQueue[i].rowId == rowId)
			return true;
	return false;
}

// Sends the first queued command (encoded by igtbl_encode): through WebForm_DoCallback where XmlGridProps[12] holds
// the call, else as a POST of the form's fields with __CALLBACKID and __CALLBACKPARAM.
function igtbl_postXml(g)
{
	var arg = igtbl_encode(g.XmlQueue[0].command);
	if (g.XmlProps[12])
	{
		new Function("arg", g.XmlProps[12])(arg);
		return;
	}
	var form = g.StateField && g.StateField.form ? g.StateField.form : document.forms[0];
	var fields = [], els = form.elements;
	for (var i = 0; i < els.length; i++)
	{
		var el = els[i], type = String(el.type).toLowerCase();
		if (!el.name || el.disabled || /^(submit|button|reset|image|file)$/.test(type) || (/^(checkbox|radio)$/.test(type) && !el.checked))
			continue;
		for (var j = 0; j < (el.tagName == "SELECT" ? el.options.length : 1); j++)
			if (el.tagName != "SELECT" || el.options[j].selected)
				fields.push(encodeURIComponent(el.name) + "=" + encodeURIComponent(el.tagName == "SELECT" ? el.options[j].value : el.value));
	}
	fields.push("__CALLBACKID=" + encodeURIComponent(g.UniqueID), "__CALLBACKPARAM=" + encodeURIComponent(arg));
	var xhr = new XMLHttpRequest();
	xhr.open("POST", form.action, true);
	xhr.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
	xhr.onreadystatechange = function ()
	{
		if (xhr.readyState != 4)
			return;
		// The answer is "<n>|<n chars of event validation><body>"; ASP.NET may mark the body 's' (done) or 'e' (error).
		var m = xhr.status == 200 ? /^(\d+)\|/.exec(xhr.responseText) : null;
		var body = m ? xhr.responseText.substr(m[0].length + parseInt(m[1], 10)) : null;
		if (m && m[1] > 0 && form.__EVENTVALIDATION)
			form.__EVENTVALIDATION.value = xhr.responseText.substr(m[0].length, parseInt(m[1], 10));
		if (body && /^[se][\s<]/.test(body))
			body = body.charAt(0) == "s" ? body.substr(1) : null;
		igtbl_onReadyStateChange(body, g.Id);
	};
	xhr.send(fields.join("&"));
}

// Applies an answer to the first queued command, calls XmlHTTPResponse and AfterXmlHttpResponseProcessed, and sends
// the next command. WebForm_DoCallback calls it too (XmlGridProps[12]).
function igtbl_onReadyStateChange(body, gn)
{
	var g = igtbl_grids[gn];
	if (!g || !g.XmlQueue || !g.XmlQueue.length)
		return;
	var request = g.XmlQueue.shift();
	var answer = body == null ? null : igtbl_readAnswer(g, body);
	request.apply(g, answer);
	if (answer)
	{
		igtbl_fireEvent(g, 55, request.rowId, answer.response);
		igtbl_fireEvent(g, 54);
	}
	igtbl_postBackIfNeeded(g);
	if (g.XmlQueue.length)
		igtbl_postXml(g);
}

// Reads an answer: { xml } for an XML answer, or { html } for the HTML frame (in a detached div), each with
// response = { StatusMessage, Tag, ResponseStatus, Cancel, ServerRowsLength } (Cancel is "true" or "false").
function igtbl_readAnswer(g, body)
{
	var answer = { response: {} }, r = answer.response, start = body.indexOf("<UltraWebGrid");
	if (start >= 0)
	{
		answer.xml = new DOMParser().parseFromString(body.substr(start), "text/xml").documentElement;
		var res = igtbl_xmlChild(answer.xml, "Response");
		if (res)
		{
			r.StatusMessage = res.getAttribute("statusMessage");
			r.Tag = res.getAttribute("tag");
			r.ResponseStatus = res.getAttribute("responseStatus");
			r.Cancel = res.getAttribute("cancel");
		}
		r.ServerRowsLength = answer.xml.getAttribute("rowsCountToBind") || answer.xml.getAttribute("serverRowsLength");
		return answer;
	}
	var end = body.lastIndexOf("var " + g.UniqueID + "_XmlHttpResponseObj=");
	answer.html = document.createElement("div");
	answer.html.innerHTML = end >= 0 ? body.substr(0, end) : body;
	var pair = /"(\w+)" : "([^"]*)"/g, tail = end >= 0 ? body.substr(end) : "", m;
	while ((m = pair.exec(tail)))
		r[m[1]] = unescape(m[2]);
	return answer;
}

// The first child element of an XML element with the name.
function igtbl_xmlChild(el, name)
{
	for (var c = el ? el.firstChild : null; c; c = c.nextSibling)
		if (c.nodeName == name)
			return c;
	return null;
}

// The element with the id inside an answer's HTML.
function igtbl_answerElement(answer, tag, id)
{
	var els = answer.html.getElementsByTagName(tag);
	for (var i = 0; i < els.length; i++)
		if (els[i].id == id)
			return els[i];
	return null;
}

// #endregion

// #region Child rows and virtual scrolling

// Fetches the children of a row that has none in the page (LODXml) and shows them under it.
function igtbl_requestChildRows(g, row)
{
	var path = igtbl_idPath(g, row.id);
	if (igtbl_xmlPending(g, "LODXml", row.id))
		return;
	igtbl_sendXml(g, "LODXml\x01" + path, row.id, function (g, answer)
	{
		if (!answer || document.getElementById(g.Id + "_rh_" + path))
			return;
		var hidden = answer.xml ? igtbl_xmlChildRows(g, row, answer.xml) : igtbl_htmlChildRows(g, row, path, answer);
		if (!hidden)
			return;
		row.parentNode.insertBefore(hidden, row.nextSibling);
		hidden.style.display = "";
		igtbl_setExpandImage(g, row, true);
		igtbl_recordChange(g, "ExpandedRows", igtbl_rowLevel(g, row));
		igtbl_fireEvent(g, 10, row.id);
		if (igtbl_eventFlag(g, 10))
			igtbl_needPostBack(g);
	});
}

// The row of child rows in an HTML answer, renumbered: the answer binds only the rows on the path, so each of its
// indexes is 0 (LODXml of row 1 returns G_r_0 › G_t_0 › G_r_0_0).
function igtbl_htmlChildRows(g, row, path, answer)
{
	var zeros = path.replace(/\d+/g, "0"), hidden = igtbl_answerElement(answer, "tr", g.Id + "_rh_" + zeros);
	if (hidden)
		igtbl_renumber(g, hidden, zeros, path, zeros, igtbl_rowLevel(g, row));
	return hidden;
}

// Fetches the next rows of a Virtual grid when its rows are scrolled to the end (NeedMoreRows) and appends them.
function igtbl_virtualScroll(g, div)
{
	var x = g.XmlProps, start = x[2];
	if (start >= x[0] || div.scrollTop + div.clientHeight < div.scrollHeight - 1 || igtbl_xmlPending(g, "NeedMoreRows", ""))
		return;
	igtbl_fireEvent(g, 56, start);
	igtbl_sendXml(g, "NeedMoreRows\x01" + start + "\x02" + start, "", function (g, answer)
	{
		if (!answer)
			return;
		var body = document.getElementById("G_" + g.Id).tBodies[0], added = 0;
		if (answer.xml)
			added = igtbl_xmlAddRows(g, body, igtbl_xmlChild(answer.xml, "Rows"), "");
		else
		{
			var table = igtbl_answerElement(answer, "table", "G_" + g.Id);
			var rows = table ? Array.prototype.slice.call(table.tBodies[0].rows) : [];
			for (var i = 0; i < rows.length; i++)
			{
				var index = igtbl_idPath(g, rows[i].id).split("_")[0];
				var to = String(start + parseInt(index, 10));
				igtbl_renumber(g, rows[i], index, to, index, to);
				body.appendChild(rows[i]);
				if (igtbl_idType(g, rows[i].id) == "r")
					added++;
			}
		}
		if (answer.response.ServerRowsLength)
			x[0] = parseInt(answer.response.ServerRowsLength, 10);
		x[2] = added ? start + added : x[0];
		igtbl_onResize(g.Id);
	});
}

// #endregion

// #region Rows from the XML answer

// The row of child rows for a LoadChildRows answer, built from its Rows element.
function igtbl_xmlChildRows(g, row, xml)
{
	var rows = xml.getElementsByTagName("Rows");
	for (var i = 0; i < rows.length; i++)
		if (rows[i].getAttribute("parent") == igtbl_idPath(g, row.id))
			return igtbl_xmlHiddenRow(g, row, rows[i]);
	return null;
}

// Builds "tr G_rh<path>" holding "table G_t<path>" with a header and the rows of a Rows element, as the server writes it.
function igtbl_xmlHiddenRow(g, row, rowsEl)
{
	var path = igtbl_idPath(g, row.id), band = parseInt(rowsEl.getAttribute("band"), 10);
	var lead = igtbl_leadCount(g, row), cols = igtbl_xmlColumns(g, rowsEl, band);
	var hidden = document.createElement("tr");
	hidden.id = g.Id + "_rh_" + path;
	hidden.setAttribute("hiddenRow", "true");
	for (var i = 0; i < lead; i++)
		hidden.appendChild(document.createElement("td"));
	var td = hidden.appendChild(document.createElement("td"));
	td.colSpan = Math.max(1, igtbl_rowCells(g, row).length - lead);
	var table = td.appendChild(document.createElement("table"));
	table.id = g.Id + "_t_" + path;
	table.setAttribute("bandNo", band);
	table.cellSpacing = table.cellPadding = 0;
	var head = table.appendChild(document.createElement("thead")).insertRow(-1);
	var handlers = ["mousedown", "ClickDown", "mouseup", "ClickUp", "mouseout", "MouseOut", "mousemove", "MouseMove", "mouseover", "MouseOver"];
	for (i = 0; i < handlers.length; i += 2)
		table.tHead.setAttribute("on" + handlers[i], "igtbl_header" + handlers[i + 1] + "(event,'" + g.Id + "');");
	for (i = 0; i < lead; i++)
		head.appendChild(document.createElement("th"));
	for (i = 0; i < cols.length; i++)
	{
		var th = head.appendChild(document.createElement("th"));
		th.id = g.Id + "_c_" + band + "_" + cols[i].getAttribute("index");
		th.setAttribute("columnNo", cols[i].getAttribute("index"));
		th.appendChild(document.createTextNode(cols[i].getAttribute("caption")));
		// The filter image the server writes for a column that filters rows (UltraGridColumn.FilterImageHTMLCode).
		var props = igtbl_colProps(g, band, cols[i].getAttribute("index"));
		if (props && (props[20] == 2 || props[20] == 3))
		{
			th.appendChild(document.createTextNode("\u00a0"));
			var img = th.appendChild(document.createElement("img"));
			img.src = g.GridProps[64];
			img.style.cssText = "vertical-align:middle;border:0px;";
			img.setAttribute("imgType", "filter");
			img.setAttribute("onmousedown", "javascript:ig_cancelEvent(event);");
			img.setAttribute("onmouseup", "javascript:igtbl_showFilterOptions(\"" + th.id + "\",event);");
		}
		if (cols[i].getAttribute("hidden"))
			th.style.display = "none";
	}
	igtbl_xmlAddRows(g, table.appendChild(document.createElement("tbody")), rowsEl, path, lead);
	return hidden;
}

// The Column elements of a band in an XML answer.
function igtbl_xmlColumns(g, el, band)
{
	var bands = el.ownerDocument.getElementsByTagName("Band");
	for (var i = 0; i < bands.length; i++)
		if (bands[i].getAttribute("index") == band)
			return bands[i].getElementsByTagName("Column");
	return [];
}

// Appends the Row elements of a Rows element to a tbody as page rows "tr G_r<path>" (ids from the parent path and
// each row's index), with the children they hold; returns how many rows it added.
function igtbl_xmlAddRows(g, body, rowsEl, parentPath, lead)
{
	if (!rowsEl)
		return 0;
	var band = parseInt(rowsEl.getAttribute("band"), 10) || 0, cols = igtbl_xmlColumns(g, rowsEl, band), added = 0;
	if (lead == null)
	{
		var last = body.rows[body.rows.length - 1];
		lead = last ? igtbl_leadCount(g, last) : (g.Bands.length > 1 ? 2 : 1);
	}
	for (var r = rowsEl.firstChild; r; r = r.nextSibling)
	{
		if (r.nodeName != "Row")
			continue;
		var path = (parentPath ? parentPath + "_" : "") + r.getAttribute("index");
		var tr = body.insertRow(-1);
		tr.id = g.Id + "_r_" + path;
		if (r.getAttribute("key") != null)
			tr.setAttribute("DataKey", r.getAttribute("key"));
		if (r.getAttribute("showExpand"))
			tr.setAttribute("showExpand", "true");
		if (r.getAttribute("hidden"))
			tr.style.display = "none";
		for (var i = 0; i < lead; i++)
		{
			// The expansion cell leads a hierarchical grid's rows; the selector is the last label cell.
			var label = tr.insertCell(-1), expansion = i == 0 && g.Bands.length > 1;
			if (!expansion && i == lead - 1)
				label.id = g.Id + "_l_" + path;
			if (expansion && r.getAttribute("showExpand"))
			{
				var img = label.appendChild(document.createElement("img"));
				img.src = igtbl_bandProp(g, band, r.getAttribute("expanded") ? 11 : 17, r.getAttribute("expanded") ? 34 : 35);
				img.setAttribute("onclick", "igtbl_toggleRow('" + g.Id + "','" + tr.id + "');");
			}
		}
		for (i = 0; i < cols.length; i++)
		{
			var td = tr.insertCell(-1), cell = null;
			for (var c = r.firstChild; c && !cell; c = c.nextSibling)
				if (c.nodeName == "Cell" && c.getAttribute("column") == cols[i].getAttribute("index"))
					cell = c;
			td.appendChild(document.createTextNode(cell ? cell.textContent : ""));
			if (cell && cell.getAttribute("value") != null)
				td.setAttribute("uV", cell.getAttribute("value"));
			if (cols[i].getAttribute("hidden"))
				td.style.display = "none";
		}
		added++;
		var children = igtbl_xmlChild(r, "Rows");
		if (children)
		{
			var hidden = igtbl_xmlHiddenRow(g, tr, children);
			body.appendChild(hidden);
			hidden.style.display = r.getAttribute("expanded") ? "" : "none";
		}
	}
	return added;
}

// #endregion

// #region Edits by callback

// The row's data key as the server sent it (UrlEncodeUnicode of the parts joined with \x07).
function igtbl_xmlKeys(row)
{
	var key = row ? row.getAttribute("DataKey") : null;
	return key ? unescape(key.replace(/\+/g, " ")) : "";
}

// The index of a row among its siblings, the last part of its path.
function igtbl_xmlRowIndex(g, row)
{
	var path = igtbl_idPath(g, row.id).split("_");
	return path[path.length - 1] || "0";
}

// True when a callback answer asks to undo the change.
function igtbl_xmlCancelled(answer)
{
	return answer != null && answer.response.Cancel == "true";
}

// Gives a row's cells the values of the server's echo of the row in an answer (the row of the HTML frame, or
// Response/Row): the undo of an edit the server cancelled, since the editing code keeps no old value.
function igtbl_xmlRefreshRow(g, row, answer)
{
	var cells = igtbl_rowCells(g, row), i, k, attrs = ["uV", "iDV"];
	if (answer.xml)
	{
		var echo = igtbl_xmlChild(igtbl_xmlChild(answer.xml, "Response"), "Row");
		for (var c = echo ? echo.firstChild : null; c; c = c.nextSibling)
		{
			var td = c.nodeName == "Cell" ? igtbl_getCellByColumn(g, row, parseInt(c.getAttribute("column"), 10)) : null;
			if (!td)
				continue;
			td.innerHTML = "";
			td.appendChild(document.createTextNode(c.textContent));
			if (c.getAttribute("value") != null)
				td.setAttribute("uV", c.getAttribute("value"));
			else
				td.removeAttribute("uV");
		}
		return;
	}
	var tr = igtbl_answerElement(answer, "tr", row.id), from = tr ? igtbl_rowCells(g, tr) : [];
	for (i = 0; i < cells.length && i < from.length; i++)
	{
		if (igtbl_getCellFromElement(g, cells[i]) != cells[i])
			continue;
		cells[i].innerHTML = from[i].innerHTML;
		for (k = 0; k < attrs.length; k++)
			if (from[i].getAttribute(attrs[k]) != null)
				cells[i].setAttribute(attrs[k], from[i].getAttribute(attrs[k]));
			else
				cells[i].removeAttribute(attrs[k]);
	}
}

// Sends an edit of a row's values; a cancel in the answer gives the row the server's values back.
function igtbl_xmlSendEdit(g, row, command)
{
	return igtbl_sendXml(g, command, row.id, function (g, answer)
	{
		if (igtbl_xmlCancelled(answer))
			igtbl_xmlRefreshRow(g, row, answer);
	});
}

// Sends an edited cell as UpdateCell (band, column, row, keys, value, cell path, value for a new cell).
function igtbl_xmlUpdateCell(g, td, value)
{
	var info = igtbl_cellInfo(g, td), row = info.row;
	var fields = [info.band, info.column, igtbl_xmlRowIndex(g, row), igtbl_xmlKeys(row), value, info.path, value];
	return igtbl_xmlSendEdit(g, row, "UpdateCell\x01" + fields.join("\x02"));
}

// Sends an edited row the user left as UpdateRow (mode 0: band, path, keys, the rows to read).
function igtbl_xmlUpdateRow(g, row)
{
	var head = [0, igtbl_bandNo(g, row), igtbl_rowLevel(g, row), igtbl_xmlKeys(row), g.XmlProps[2]];
	return igtbl_xmlSendEdit(g, row, "UpdateRow\x01" + head.join("\x02"));
}

// Sends a row added in the page, once it is left, as UpdateRow in mode 1 with its parent row and the cells recorded
// for it (the server adds and inserts it); a cancel takes the row out of the page.
function igtbl_xmlAddRow(g, row)
{
	var band = igtbl_bandNo(g, row), level = igtbl_rowLevel(g, row), table = row.parentNode.parentNode;
	var parent = igtbl_idType(g, table.id) == "t" ? document.getElementById(g.Id + "_r_" + igtbl_idPath(g, table.id)) : null;
	var parts = [[1, band, level, "", g.XmlProps[2]].join("\x02"), "AddNewRow\x06" + (parent ? igtbl_rowLevel(g, parent) : "") + "\x02" + igtbl_xmlKeys(parent)];
	for (var i = 0; i < g.StateChanges.length; i++)
	{
		var c = g.StateChanges[i], col = c.Level.substr(c.Level.lastIndexOf("_") + 1);
		if (c.Type == "ChangedCells" && c.Level == level + "_" + col)
			parts.push("UpdateCell\x06" + igtbl_colProps(g, band, col)[0] + "\x02" + (c.Value == "%01" ? "" : c.Value));
	}
	return igtbl_sendXml(g, "UpdateRow\x01" + parts.join("\x04"), row.id, function (g, answer)
	{
		if (igtbl_xmlCancelled(answer) && row.parentNode)
			row.parentNode.removeChild(row);
	});
}

// Sends a row deleted in the page (the editing code hid it) as DeleteRow (band, row, keys, path). Once the server
// deleted it, the row leaves the page and the rows after it move up one, as they did on the server; a cancel shows
// the row again.
function igtbl_xmlDeleteRow(g, row)
{
	var fields = [igtbl_bandNo(g, row), igtbl_xmlRowIndex(g, row), igtbl_xmlKeys(row), igtbl_rowLevel(g, row)];
	return igtbl_sendXml(g, "DeleteRow\x01" + fields.join("\x02"), row.id, function (g, answer)
	{
		if (!answer || !row.parentNode)
			return;
		if (igtbl_xmlCancelled(answer))
		{
			row.style.display = "";
			igtbl_setExpandImage(g, row, false);
			return;
		}
		var path = igtbl_idPath(g, row.id), parent = path.substr(0, path.lastIndexOf("_") + 1);
		var hidden = document.getElementById(g.Id + "_rh_" + path), next = (hidden || row).nextSibling;
		row.parentNode.removeChild(row);
		if (hidden)
			hidden.parentNode.removeChild(hidden);
		for (; next; next = next.nextSibling)
		{
			var type = igtbl_idType(g, next.id);
			if (type != "r" && type != "rh")
				continue;
			var at = parseInt(igtbl_xmlRowIndex(g, next), 10), level = next.getAttribute("level");
			igtbl_renumber(g, next, parent + at, parent + (at - 1), level, level ? level.replace(/\d+$/, function (n) { return n - 1; }) : null);
		}
		if (!parent && g.XmlProps[0] > 0)
		{
			g.XmlProps[0]--;
			g.XmlProps[2]--;
		}
	});
}

// #endregion
