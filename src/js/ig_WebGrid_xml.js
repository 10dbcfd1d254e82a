// ig_WebGrid_xml.js: not yet written.
