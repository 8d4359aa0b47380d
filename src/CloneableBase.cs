using System;
using System.Threading;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Mmk
{
    /// <summary>
    /// Base of the XML elements that can be copied and found by Id.
    /// </summary>
    public abstract class CloneableBase : ICloneable
    {
        #region メンバ変数
        /// <summary>
        /// The last Id handed out in this process.
        /// </summary>
        private static int m_lastId;

        #endregion

        #region プロパティ
        /// <summary>
        /// Identifier of this instance, unique in the process; it is not written to the XML.
        /// </summary>
        [XmlIgnore]
        public uint Id { get; private set; }

        #endregion

        #region コンストラクタ
        protected CloneableBase()
        {
            Id = (uint)Interlocked.Increment(ref m_lastId);
        }

        #endregion

        #region パブリックメソッド
        /// <summary>
        /// Creates a new instance of this object's own type, so with an Id of its own, and lets
        /// OnClone fill it.
        /// </summary>
        public object Clone()
        {
            return OnClone(Activator.CreateInstance(GetType()));
        }

        #endregion

        #region プロテクテッドメソッド
        /// <summary>
        /// Fills the given new instance with this object's values and returns it.
        /// </summary>
        protected abstract object OnClone(object obj);

        #endregion
    }
}
