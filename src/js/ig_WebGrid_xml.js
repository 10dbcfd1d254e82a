// ig_WebGrid_xml.js: nothing lives here; the callbacks (ig_WebGrid_cb.js) load whenever this file does and serve both answer forms.
