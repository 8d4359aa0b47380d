/*
 * Base for objects that link one package part to a deserialized XML root of type T. An instance
 * becomes usable in one of two ways. InitializeXmlInstanse builds a new T, lets the subclass fill
 * it and writes it to the part at once. ParseXML reads T from the part instead. Either path sets
 * IsInstanseActivated, which ValidateInstanse requires and Dispose clears. Commit writes the
 * current object back. The relationship helpers delete related parts and their links, then flag
 * the owning package as modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.IO;
using System.IO.Packaging;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Mmk
{
    [ComVisible(false)]
    internal abstract class XmlPartsInterfaceBase<T> : IDisposable where T : class, IXmlRoot, new()
    {
        #region プロパティ

        public bool IsInstanseActivated { get; protected set; }
        #endregion

        #region メンバ変数

        protected PackageXmlSerializer m_serializer = PackageXmlSerializer.GetInstanse();
        protected GalsavoPackage m_packEntry;
        protected PackagePart m_packagePart;
        protected T m_xmlInstanse;
        protected bool m_blDisp;

        #endregion

        #region コンストラクタ
        
        /// <summary>
        /// 管理クラスコンストラクタ
        /// </summary>
        internal XmlPartsInterfaceBase(GalsavoPackage packEntry, PackagePart packagePart)
        {
            m_packEntry = packEntry;
            m_packagePart = packagePart;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~XmlPartsInterfaceBase()
        {
            // The finalizer skips Dispose(false) after an explicit Dispose, which has also
            // suppressed finalization.
            if (!m_blDisp) { Dispose(false); }
        }        

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 初期インスタンス作成メソッド
        /// </summary>
        public void InitializeXmlInstanse()
        {
            // The new() constraint allows creation here. The hook receives the field by ref, so a
            // subclass may fill it or replace it. Writing happens before the flag is set, so if
            // serialization throws, the instance stays inactive.
            m_xmlInstanse = Activator.CreateInstance<T>();
            this.OnXmlInitializeInstanse(ref m_xmlInstanse);
            OnFlushXML();
            IsInstanseActivated = true;
        }

        /// <summary>
        /// XMLパースメソッド
        /// </summary>
        public void ParseXML()
        {
            // When the part is null, OnParseXML reads nothing and m_xmlInstanse keeps its previous
            // value, yet the instance is still marked active.
            this.OnParseXML();
            IsInstanseActivated = true;
        }

        /// <summary>
        /// 更新状態を通知するメソッド
        /// </summary>
        public void Modified()
        {
            m_packEntry.IsModified = true;
        }

        #endregion

        #region プロテクテッドメソッド
        
        /// <summary>
        /// インスタンス初期化時に呼ばれるメソッド
        /// </summary>
        protected virtual void OnXmlInitializeInstanse(ref T instanse) { }
        
        /// <summary>
        /// XMLパース時に呼ばれるメソッド
        /// </summary>
        protected virtual void OnParseXML()
        {
            if (m_packagePart != null)
            {
                using (Stream stream = m_packagePart.GetStream())
                {
                    m_serializer.Deserialize<T>(stream, out m_xmlInstanse);
                }
            }
        }

        /// <summary>
        /// XML保存時に呼ばれるメソッド
        /// </summary>
        protected virtual void OnFlushXML()
        {
            if (m_xmlInstanse != null)
            {
                // FileMode.Create truncates the part, so a shorter new document cannot leave the
                // tail of an older, longer one behind.
                using (Stream stream = m_packagePart.GetStream(FileMode.Create, FileAccess.Write))
                {
                    try
                    {
                        m_serializer.Serialize<T>(stream, ref m_xmlInstanse);
                    }
                    catch (Exception e)
                    {
                        // The message is recorded in this file, then the exception is rethrown so
                        // Commit does not report a failed write as a success.
                        Encoding enc = Encoding.GetEncoding("Shift_JIS");
                        StreamWriter sw = null;
                        try
                        {
                            // The log file is appended to, at a path relative to the process's
                            // current directory.
                            sw = new StreamWriter(@".\mmk_serialize_err.txt", true, enc);
                            sw.WriteLine(e.Message);
                            sw.Close();
                        }
                        catch (Exception)
                        {
                            // A failure while logging is swallowed so that it cannot replace the
                            // serialization exception rethrown below.
                            if (sw != null)
                            {
                                sw.Close();
                                sw = null;
                            }
                        }
                        // A bare throw keeps the original exception and its stack trace.
                        throw;
                    }
                }
            }
        }   

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 作成したインスタンスをファイルに保存する
        /// </summary>
        public virtual void Commit()
        {
            // Commit does not validate activation; when m_xmlInstanse is null, nothing is written.
            OnFlushXML();
        }

        /// <summary>
        /// 関連づける実体、関連付けの情報を破棄する
        /// </summary>
        public virtual void DeleteAllRelationalPart()
        {
            // Only the part's direct targets are removed here; their own related parts remain,
            // unlike in DeletePartAndRelationship.
            DeleteRelationalParts(m_packagePart);

            this.Modified();
        }

        /// <summary>
        /// 指定したパートが関連づける実体、関連付けの情報を破棄する
        /// </summary>
        protected static void DeleteRelationalParts(PackagePart part)
        {
            PackageRelationshipCollection relations = part.GetRelationships();
            // Ids are gathered first and deleted afterwards, so the relationship collection is not
            // changed while it is being enumerated.
            List<string> rIds = new List<string>();
            
            foreach (PackageRelationship r in relations)
            {
                rIds.Add(r.Id);
                // Only targets present in the package are deleted, but the relationship is removed
                // in every case.
                if (part.Package.PartExists(r.TargetUri))
                { part.Package.DeletePart(r.TargetUri); }
            }
            foreach(string id in rIds)
            {
                part.DeleteRelationship(id);
            }
        }

        /// <summary>
        /// 継承クラスのインターフェイスの型を取得する
        /// </summary>
        protected virtual Type GetInterfaceType()
        {
            foreach (Type t in GetType().GetInterfaces())
            {
                // The first interface whose namespace contains this string is returned, or null
                // when none matches.
                if (t.Namespace.Contains("Galsavo.Packaging.Mmk"))
                { return t; }
            }
            return null;            
        }

        /// <summary>
        /// インスタンスが有効か検証する
        /// </summary>
        protected virtual void ValidateInstanse()
        {
            if(!this.IsInstanseActivated)
            {
                var iType = this.GetInterfaceType();
                // The exception names the matching interface, or passes null when none was found,
                // plus the concrete class name.
                throw new RPInvalidInstanseException(iType != null ? iType.Name : null, this.GetType().Name);
            }
        }

        /// <summary>
        /// 引数のオブジェクトがnullかどうか調べる
        /// </summary>
        protected virtual void ValidateNull(object validObj, string objName)
        {
            if (validObj == null) { throw new RPNullObjectException(objName); }
        }

        /// <summary>
        /// 引数の真偽をチェックする
        /// </summary>
        protected virtual void ValidateNull(bool validate, string objName)
        {
            if (!validate) { throw new RPNullObjectException(objName); }
        }

        /// <summary>
        /// 指定した関連の種別の実体と関連付けを破棄する
        /// </summary>
        public virtual void DeletePartAndRelationship(RelationshipType relType)
        {
            // Only relationships of the requested type are touched; PackageHelper maps the enum to
            // its relationship type string.
            PackageRelationshipCollection relations = m_packagePart.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(relType));
            List<string> rIds = new List<string>();

            foreach (PackageRelationship r in relations)
            {
                rIds.Add(r.Id);
                if (m_packagePart.Package.PartExists(r.TargetUri))
                {
                    // The target's own related parts (PDF and CSV data, thumbnails) and its relationships
                    // to them go with it, whether or not a wrapper of the target was ever read; a part
                    // created again at the same URI can't read relationships left behind.
                    DeleteRelationalParts(m_packagePart.Package.GetPart(r.TargetUri));
                    // The cleanup reaches one level beyond the target, because
                    // DeleteRelationalParts does not recurse into the target's targets.
                    m_packagePart.Package.DeletePart(r.TargetUri);
                }
            }
            foreach (string id in rIds)
            {
                m_packagePart.DeleteRelationship(id);
            }

            this.Modified();
        }

        /// <summary>
        /// 指定した関連の種別が存在するか調べる
        /// </summary>
        public bool CheckRelationshipPart(RelationshipType relType, out PackageRelationship [] rel)
        {
            // With a null part, or no relationship of the type, the method returns false and rel
            // stays null.
            rel = null;

            if (m_packagePart != null)
            {
                PackageRelationshipCollection relations = m_packagePart.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(relType));
                if (relations.Count() > 0)
                {
                    // For example, two relationships of the type give an array of two and a result
                    // of true.
                    rel = relations.ToArray();
                    return true;
                }
            }

            return false;
        }
        #endregion
        #region IDisposable メンバ
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool blDip)
        {
            // Only the activation flag and the disposed marker change; the part and package
            // references are kept, but ValidateInstanse now throws.
            this.IsInstanseActivated = false;
            m_blDisp = true;
        }

        #endregion
    }
}
