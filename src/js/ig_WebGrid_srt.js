// ig_WebGrid_srt.js: not yet written.
