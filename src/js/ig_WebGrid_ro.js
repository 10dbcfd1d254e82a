// ig_WebGrid_ro.js: not yet written.
