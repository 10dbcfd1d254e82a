// ig_WebGrid_ft.js: not yet written.
