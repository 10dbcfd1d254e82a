// ig_WebGrid_kb.js: not yet written.
