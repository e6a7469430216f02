/*
 * Wraps a DevExpress CheckEdit with an empty caption and a fixed 19 by 19 size, named by a fresh
 * GUID and optionally holding its parent LayoutItemWrapper in Tag. Name reads and writes the
 * editor's own name, and Dispose releases the editor.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Drawing;
using System.Xml.Serialization;

namespace LayoutPropertyControl
{
    /// <summary>
    /// Класс чекбокса, привязанного к таблице/столбцу
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class MiCheckBox : IDisposable
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public MiCheckBox()
        {
            editor = new CheckEdit();
            // A GUID keeps each new editor's name distinct until Name is assigned.
            editor.Name = Guid.NewGuid().ToString();
            editor.Properties.Caption = "";
            editor.Size = new Size(19, 19);
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="liw">Родительский элемент</param>
        public MiCheckBox(LayoutItemWrapper liw)
            : this()
        {
            // Tag is the only link from the editor back to its parent item.
            editor.Tag = liw;
        }
        #region IDisposable Members
        /// <summary>
        /// Высвобождает ресурсы
        /// </summary>
        public void Dispose()
        {
            editor.Dispose();
        }
        #endregion
        private CheckEdit editor = null;
        /// <summary>
        /// Internal flag that starts false; this class itself never changes it.
        /// </summary>
        internal bool ManualSelected = false;
        /// <summary>
        /// Управляющий элемент
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public CheckEdit Editor { get { return editor; } }
        /// <summary>
        /// Имя объекта
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get { return editor.Name; }
            set { editor.Name = value; }
        }
    }
}
