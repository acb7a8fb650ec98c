/*
 * Declares the callback signatures for splitter, tag parser and zeroize completion and failure;
 * each receives only its event-args object, with no sender parameter.
 */
namespace KPUApp.Models
{
    public delegate void BinaryFileSplitterDoneEventHandler(
    BinaryFileSplitterDoneEventArgs e);

    public delegate void BinaryFileSplitterErrorEventHandler(
        BinaryFileSplitterErrorEventArgs e);

    public delegate void TagParserDoneEventHandler(
        TagParserDoneEventArgs e);

    public delegate void TagParserErrorEventHandler(
        TagParserErrorEventArgs e);

    public delegate void ZeroizeDoneEventHandler(
        ZeroizeDoneEventArgs e);

    public delegate void ZeroizeErrorEventHandler(
        ZeroizeErrorEventArgs e);
}
