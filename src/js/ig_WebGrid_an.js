// ig_WebGrid_an.js: not yet written.
