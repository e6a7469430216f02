#if X64
namespace RalveVio
{
    /// <summary>
    /// Движок 64-битного MapInfo (WPF): те же точки входа, что и для 32-битного, с движком EngineX64
    /// (CreateForm создаёт его при определении X64). Точек входа формы движка (GetHWND,
    /// GetContainerHWND, SetVisibility) и OnAppActivated здесь нет: панели стоят в менеджере окон
    /// MapInfo, активность приложения движок отслеживает сам.
    /// </summary>
    public partial class NetClass
    {
        private static EngineX64 _engn;

        internal static EngineX64 Engn
        {
            get { return _engn; }
        }
    }
}
#endif
