/*
 * A JTRS key tag: the MIDS/JTRS layout of MidsTag under its own tag type.
 */
namespace KPUApp.Models
{
    internal class JtrsTag : MidsTag
    {
        public JtrsTag(int num, byte[] buf, ref int indexBuf, bool showHex = false) : base(num, buf, ref indexBuf, showHex)
        {
            TType = TagParser.TagType.jtrs;
        }

        public JtrsTag(JtrsTag fTag, bool showHex = true) : base(fTag, showHex)
        {
            TType = TagParser.TagType.jtrs_hex;
        }
    }
}
