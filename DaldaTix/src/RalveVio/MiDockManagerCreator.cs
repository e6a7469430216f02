namespace RalveVio
{
    /// <summary>
    /// Создаёт и закрывает менеджер стыкуемых окон текущего движка (один на сеанс).
    /// </summary>
    internal static class MiDockManagerCreator
    {
        private static IMiDockManager dmngr;

        /// <summary>
        /// Для 32-битного MapInfo - менеджер DevExpress на форме движка, для 64-битного - панели
        /// в менеджере окон MapInfo; null, если движка нет (версия MapInfo не поддерживается).
        /// </summary>
        internal static IMiDockManager GetMiDockManager()
        {
#if X64
            if (dmngr == null && NetClass.Engn != null)
                dmngr = new MiDockManager64();
#else
            if (dmngr == null && NetClass.Engn != null && NetClass.Engn.Frm != null)
                dmngr = new MiDockManagerEx(NetClass.Engn.Frm);
#endif
            return dmngr;
        }

        internal static void CloseMiDockManager()
        {
            if (dmngr == null)
                return;
            dmngr.Close();
            if (dmngr is System.IDisposable)
                ((System.IDisposable)dmngr).Dispose();
            dmngr = null;
        }
    }
}
