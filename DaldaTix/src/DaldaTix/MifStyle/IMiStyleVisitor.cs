/*
 * Internal visitor over drawing styles: pen, brush, font and label line, plus three symbol style
 * kinds declared as a separate group.
 */
namespace DaldaTix.MifStyle
{
    internal interface IMiStyleVisitor
    {
        void    Visit(MiStylePen        stl);
        void    Visit(MiStyleBrush      stl);
        void    Visit(MiStyleFont       stl);
        void    Visit(MiStyleLabelLine  stl);

        /// <summary>
        /// Each symbol style kind gets its own overload.
        /// </summary>
        void    Visit(MiStyleSymbolCustom   stl);
        void    Visit(MiStyleSymbolFont     stl);
        void    Visit(MiStyleSymbolMi30     stl);

    }
}
