// Common client script of the stand-in shared library: helpers the grid markup calls.

// Stops the default action and the bubbling of a browser event; returns false for inline handlers.
function ig_cancelEvent(evt)
{
	if (!evt)
		evt = window.event;
	if (!evt)
		return false;
	if (evt.preventDefault)
		evt.preventDefault();
	if (evt.stopPropagation)
		evt.stopPropagation();
	evt.cancelBubble = true;
	evt.returnValue = false;
	return false;
}
