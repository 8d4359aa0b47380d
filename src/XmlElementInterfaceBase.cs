/*
 * Wraps one XML element of type T from a package part, keeping it together with that part, the
 * root object of type TRoot and the owning GalsavoPackage. This lets subclasses read the element
 * and mark the package as changed. Both ValidateNull overloads throw RPNullObjectException
 * carrying the given name: one on a null object, the other on a false condition.
 */
using System.IO.Packaging;

namespace Galsavo.Packaging.Mmk
{
    internal class XmlElementInterfaceBase<T, TRoot>
    {
        #region メンバ変数
        protected T m_element;
        protected PackagePart m_packagePart;
        protected TRoot m_rootElement;
        protected GalsavoPackage m_packEntry;

        #endregion

        #region プロパティ
        public T Element { get { return m_element; } }

        #endregion

        #region コンストラクタ
        protected XmlElementInterfaceBase(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, T element)
        {
            m_packEntry = packEntry;
            m_rootElement = rootElement;
            m_packagePart = packagePart;
            m_element = element;
        }

        #endregion

        #region パブリックメソッド
        /// <summary>
        /// Marking the package as changed is left to the caller after each edit; nothing in this
        /// class calls it.
        /// </summary>
        public void Modified() { m_packEntry.IsModified = true; }

        #endregion

        #region プロテクテッドメソッド
        protected virtual void ValidateNull(object validObj, string objName)
        {
            if (validObj == null) { throw new RPNullObjectException(objName); }
        }

        protected virtual void ValidateNull(bool validate, string objName)
        {
            if (!validate) { throw new RPNullObjectException(objName); }
        }
        #endregion
    }
}
