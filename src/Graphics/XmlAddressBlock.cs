/*
 * XML data for an address block; cloning copies its text settings onto the new object and then
 * hands that object to the text-block cloning.
 */
using System.Xml.Serialization;
using System.Windows;

namespace Galsavo.Packaging.Mmk.Graphics
{
    /// <summary>
    /// アドレスブロック情報を格納するXmlクラス
    /// </summary>
    public class XmlAddressBlock : XmlTextBlock
    {
        /// <summary>
        /// クローンメソッド
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected override object OnClone(object obj)
        {
            // obj is the target copy supplied by the cloning chain, and the values below are
            // copied onto it one by one.
            XmlAddressBlock block = obj as XmlAddressBlock;
            block.VerticalTextAlign = this.VerticalTextAlign;
            block.HorizontalTextAlign = this.HorizontalTextAlign;
            block.TextOrientation = this.TextOrientation;
            block.Text = this.Text;
            block.PrefixText = this.PrefixText;
            block.SuffixText = this.SuffixText;
            block.FontStyle = this.FontStyle;

            // The same target object is passed on so the base class can fill in its own part of
            // the copy.
            return base.OnClone(block);
        }
    }
}
