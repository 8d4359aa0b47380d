namespace Galsavo.Packaging.Mmk
{
  using System.IO;

  /// <summary>
  /// Streamの拡張メソッド群。
  /// </summary>
  static internal class StreamExtension
  {
    /// <summary>
    /// コピー元・コピー先を指定し、プログレス状態をコールバックをしながらストリームをコピーする。
    /// </summary>
    /// <param name="from">コピー元</param>
    /// <param name="to">コピー先</param>
    /// <param name="progressCallback">プログレス状態をコールバックするメソッド。</param>
    public static void ProgressCopyStream(this Stream from, Stream to, ProgressEventDelegate progressCallback)
    {
      // Copies in 1 MiB chunks and reports cumulative percent after each chunk; for example, 3 MiB
      // of a 4 MiB source reports 75.
      const int defBufferSize = 1048576;
      byte[] memBuff = new byte[defBufferSize];

      int nReadByte = 0;
      // A long total, like the source length, so sources beyond 2 GiB report right percentages.
      long nSumByte = 0;
      long nFileLength = from.Length;

      while ( (nReadByte = from.Read(memBuff, 0, defBufferSize)) > 0)
      {
        nSumByte += nReadByte;
        to.Write(memBuff, 0, nReadByte);

        // With a zero-length source the loop never runs, so no division by zero occurs and only
        // the final 100 is reported.
        progressCallback((double)nSumByte / (double)nFileLength * 100.0);
      }
      // The final 100 is always reported, even when the last chunk already reached 100.
      progressCallback(100.0);
    }

    /// <summary>
    /// ソースからターゲットへコピーを行います。
    /// </summary>
    /// <param name="source">ソース</param>
    /// <param name="target">ターゲット</param>
    public static void Copy(this Stream source, Stream target)
    {
      // 読込/展開に失敗する場合があるので、必ず最初にSeek。
      source.Seek(0, SeekOrigin.Begin);
      // Both streams are rewound, so the target is overwritten from its start; the target is not
      // truncated, so old bytes past the copied length remain.
      target.Seek(0, SeekOrigin.Begin);

      const int defBufferSize = 1048576;
      byte[] memBuff = new byte[defBufferSize];

      int nReadByte = 0;
      int nSumByte = 0;

      do
      {
        // Read(byte-memory, byte-memory offset, byte count);
        nReadByte = source.Read(memBuff, 0, memBuff.Length - 1);

        // Write(byte-memory, byte-memory offset, byte length);
        target.Write(memBuff, 0, nReadByte);

        // ソースのインクリメント
        nSumByte += nReadByte;



      } while (nReadByte != 0);
    }
  }

}
