// The grid's XML callbacks (CLIENT.md §5): not yet written.
