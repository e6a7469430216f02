using System;

namespace RalveVio
{
    /// <summary>
    /// Ошибка выполнения команды MapBasic: код ошибки MapInfo (Number), текст, тип команды и её параметры.
    /// Отрицательные коды выставляет сама панель (-1 неверный ID_mbx, -2 mbx не загружен или панель
    /// закрыта, -5 превышены размеры команды).
    /// </summary>
    [Serializable]
    public class MBException : Exception
    {
        public MBException(int number, string message, string cmdType, string[] prms)
            : base(message)
        {
            Number = number;
            CmdType = cmdType;
            Params = prms;
        }

        public int Number { get; private set; }
        public string CmdType { get; private set; }
        public string[] Params { get; private set; }
    }
}
