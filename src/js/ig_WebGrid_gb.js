// ig_WebGrid_gb.js: not yet written.
