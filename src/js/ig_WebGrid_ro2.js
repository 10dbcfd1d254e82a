// ig_WebGrid_ro2.js: not yet written.
