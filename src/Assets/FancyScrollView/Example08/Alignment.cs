/*
 * Internal enum of three vertical alignments for Example08; its zero default is Upper.
 */
namespace FancyScrollView.Example08
{
    enum Alignment
    {
        Upper = 0,
        Middle = 1,
        Lower = 2
    }
}
