/*
 * Splits a binary key file into length-prefixed records and decodes each record into display
 * entries chosen by the selected tag type. TagParsing first checks the companion text file for
 * "FileSize=" markers, then cuts the bytes into records. For each record it decodes an FciTag and
 * then at most one type-specific tag, sharing one bitCounter by ref across those constructors and
 * resetting it to zero for the next record. TagParserDoneEvent fires on every exit, and
 * TagParserErrorEvent fires when an exception is caught.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Documents;
using KPUApp.Helpers;

namespace KPUApp.Models
{
    class TagParser
    {
        public enum TagType {none, none_hex, addi, addi_hex, ds100, ds100_hex, jtrs, jtrs_hex, mids, mids_hex, jmps, jmps_hex, newcm };
        public string AryLabel { get; set; }
        private string aryHex;

        public string AryHex
        {
            get
            {
                return aryHex;
            }
            set
            {
                aryHex = value;
            }
        }

        public string AryValue { get; set; }

        public event TagParserDoneEventHandler TagParserDoneEvent;
        public event TagParserErrorEventHandler TagParserErrorEvent;

        public TagParser() {}

        /// <summary>
        /// Returns the decoded entries, which may be empty or partial. Early returns still pass
        /// through finally, so TagParserDoneEvent fires on every path.
        /// </summary>
        public List<TagInfo> TagParsing(string dataFilename, string parsedFilename, NameTypeItem SelectedTagType)
        {
            List<TagInfo> aryRet = new List<TagInfo>();
            try
            {
                if (SelectedTagType.Equals(""))
                {
                    return aryRet;
                }

                // The whole data file is read into memory. A missing file throws and is reported
                // through TagParserErrorEvent.
                byte[] tmpBuffer = File.ReadAllBytes(dataFilename);

                // check that it has inner tags previously identified
                string data = File.ReadAllText(parsedFilename);

                string[] delimiters = { "FileSize=" };
                // Splitting on the marker and subtracting one counts the markers, empty pieces
                // included. For example, "a FileSize=1 FileSize=2" splits into three pieces and gives
                // 2, and "FileSize=1" gives 1; with no marker the count is 0 and parsing stops.
                int PTagCount = data.Split(delimiters, StringSplitOptions.None).Length - 1;
                if (PTagCount <= 0)
                {
                    return aryRet;
                }

                List <byte[]> aryPTags = new List<byte[]>();

                // cut up the buffer into P-Tag buffers
                for (int i = 0; i < tmpBuffer.Length - 4; i++)
                {
                    // The scan stops four bytes short of the end, so i+1 to i+3 read below are
                    // always in range. A record starts with a byte of 0x01 or 0x02 followed by
                    // 0xb0.
                    if (tmpBuffer[i] == 0x01 || tmpBuffer[i] == 0x02)
                    {
                        if (tmpBuffer[i + 1] == 0xb0)
                        {
                            // Bytes 2 and 3 form a big-endian length that counts the whole record,
                            // header included, because the copy starts at i. For example, 01 b0 00
                            // 20 gives 0*256+32 = 32 bytes.
                            int len = tmpBuffer[i + 2] * 256 + tmpBuffer[i + 3];
                            // A zero length, or one that runs past the end of the buffer, is
                            // ignored and scanning resumes at the next byte, so stray bytes are
                            // skipped one at a time.
                            if (len > 0 && i + len <= tmpBuffer.Length)
                            {
                                byte[] tmp = new byte[len];
                                Buffer.BlockCopy(tmpBuffer, i, tmp, 0, len);
                                aryPTags.Add(tmp);
                                // Jumping to i+len-1 lets the loop's increment land on the first
                                // byte after the record, so a 32-byte record at 10 resumes
                                // scanning at 42 and records never overlap.
                                i = i + len - 1;
                            }
                        }
                    }
                }

                if (aryPTags.Count < 1)
                {
                    return aryRet;
                }

                // This record number is handed to each tag constructor. It is bumped on every
                // path, skips included, so it always equals the record's position in aryPTags.
                int tmpidx = 0;

                // go through all the buffers
                foreach(byte[] tmpbuff in aryPTags)
                {
                    // Because bitCounter is passed by ref, each later tag in a record sees the
                    // value the earlier constructors left in it.
                    int bitCounter = 0;
                    string location = null;
                    // Declared inside the loop, so the DS100 location list is rebuilt for each
                    // NEWCM record that needs it.
                    List<NameTypeItem> aryLocDS100 = null;

                    // A record must be strictly longer than the FCI tag, or it is skipped with no
                    // entries at all.
                    if (FciTag.NumberBytes() >= tmpbuff.Length)
                    {
                        // There will be at lease enough bytes to include the full FCITag, 
                        // which should have a buffer equal in length to the tag value or longer
                        tmpidx++;
                        continue;
                    }

                    // Every decoded tag is added as a pair: the tag itself, then a second entry
                    // built from it with the flag true.
                    TagInfo t1 = new FciTag(tmpidx, tmpbuff, ref bitCounter);
                    TagInfo h1 = new FciTag((FciTag)t1, true);
                    aryRet.Add(t1);
                    aryRet.Add(h1);

                    // Type names are compared exactly, so at most one branch runs, and a name that
                    // matches none yields only the FCI pair.
                    if (SelectedTagType.Name.Equals("DS100"))
                    {
                        // When a record is too short for the type tag, the FCI pair already added
                        // stays in the results and only the type-specific pair is missing.
                        if (Ds100Tag.NumberBytes() >= tmpbuff.Length)
                        {
                            // There will be at lease enough bytes to include the full DS100Tag, 
                            // which should have a buffer equal in length to the tag value or longer
                            tmpidx++;
                            continue;
                        }

                        TagInfo ds1 = new Ds100Tag(tmpidx, tmpbuff, ref bitCounter);
                        TagInfo ds2 = new Ds100Tag((Ds100Tag)ds1, true);
                        aryRet.Add(ds1);
                        aryRet.Add(ds2);
                    }

                    if (SelectedTagType.Name.Equals("ADDI"))
                    {
                        if (AddiTag.NumberBytes() >= tmpbuff.Length)
                        {
                            // There will be at lease enough bytes to include the full ADDITag, 
                            // which should have a buffer equal in length to the tag value or longer
                            tmpidx++;
                            continue;
                        }

                        TagInfo a1 = new AddiTag(tmpidx, tmpbuff, ref bitCounter);
                        TagInfo a2 = new AddiTag((AddiTag)a1, true);
                        aryRet.Add(a1);
                        aryRet.Add(a2);
                    }

                    if (SelectedTagType.Name.Equals("JTRS"))
                    {
                        if (JtrsTag.NumberBytes() >= tmpbuff.Length)
                        {
                            // There will be at lease enough bytes to include the full JTRSTag, 
                            // which should have a buffer equal in length to the tag value or longer
                            tmpidx++;
                            continue;
                        }

                        TagInfo j1 = new JtrsTag(tmpidx, tmpbuff, ref bitCounter);
                        TagInfo j2 = new JtrsTag((JtrsTag)j1, true);
                        aryRet.Add(j1);
                        aryRet.Add(j2);
                    }

                    if (SelectedTagType.Name.Equals("MIDS"))
                    {
                        // Unlike the other checks, this one uses >, so a record exactly
                        // MidsTag.NumberBytes long is still decoded.
                        if (MidsTag.NumberBytes() > tmpbuff.Length)
                        {
                            // There will be at lease enough bytes to include the full MIDSTag, 
                            // which should have a buffer equal in length to the tag value or longer
                            tmpidx++;
                            continue;
                        }

                        TagInfo m1 = new MidsTag(tmpidx, tmpbuff, ref bitCounter);
                        TagInfo m2 = new MidsTag((MidsTag)m1, true);
                        aryRet.Add(m1);
                        aryRet.Add(m2);
                    }

                    if (SelectedTagType.Name.Equals("NEWCM"))
                    {
                        if (JmpsTag.NumberBytes() >= tmpbuff.Length)
                        {
                            // There will be at lease enough bytes to include the full JMPSTag, 
                            // which should have a buffer equal in length to the tag value or longer
                            tmpidx++;
                            continue;
                        }

                        TagInfo j1 = new JmpsTag(tmpidx, tmpbuff, ref bitCounter);
                        TagInfo j2 = new JmpsTag((JmpsTag)j1, true);
                        aryRet.Add(j1);
                        aryRet.Add(j2);

                        // NEWCM decodes a JMPS tag and then picks the next tag by its location
                        // string. A location found in the DS100 list gets a DS100 tag, and any
                        // other location gets a MIDS tag.
                        location = ((JmpsTag)j1).Locationstr;
                        if (Ds100TagRequired(location, ref aryLocDS100))
                        {
                            // This size check adds bitCounter to the DS100 size, whereas the MIDS
                            // check below does not.
                            if (Ds100Tag.NumberBytes() + bitCounter >= tmpbuff.Length)
                            {
                                // There will be at lease enough bytes to include the full DS100Tag, 
                                // which should have a buffer equal in length to the tag value or longer
                                tmpidx++;
                                continue;
                            }

                            TagInfo ds1 = new Ds100Tag(tmpidx, tmpbuff, ref bitCounter);
                            TagInfo ds2 = new Ds100Tag((Ds100Tag)ds1, true);
                            aryRet.Add(ds1);
                            aryRet.Add(ds2);
                        }
                        else
                        {
                            if (MidsTag.NumberBytes() >= tmpbuff.Length)
                            {
                                // There will be at lease enough bytes to include the full MIDSTag, 
                                // which should have a buffer equal in length to the tag value or longer
                                tmpidx++;
                                continue;
                            }

                            TagInfo m1 = new MidsTag(tmpidx, tmpbuff, ref bitCounter);
                            TagInfo m2 = new MidsTag((MidsTag)m1, true);
                            aryRet.Add(m1);
                            aryRet.Add(m2);
                        }
                    }

                    tmpidx++;
                }
                }
            catch (Exception e)
            {
                // Exceptions are turned into TagParserErrorEvent, which is invoked without a null
                // check and so needs a subscriber. Entries decoded before the failure are still
                // returned.
                TagParserError(e);
            }
            finally
            {
                TagParserDone(dataFilename);
            }

            return aryRet;
        }

        /// <summary>
        /// Matches by name only, since List.Contains uses NameTypeItem.Equals. The list is built on
        /// first use and handed back through the ref so that the caller can reuse it.
        /// </summary>
        private bool Ds100TagRequired(string location, ref List<NameTypeItem> lstDs100LocList)
        {
            if (lstDs100LocList == null)
            {
                lstDs100LocList = ListHelper.BuildDs100LocList();
            }

            NameTypeItem tmpNameTypeItem = new NameTypeItem(location);
            if (lstDs100LocList.Contains(tmpNameTypeItem))
            {
                return true;
            }

            return false;
        }

        private void TagParserDone(string filename)
        {
            TagParserDoneEventArgs arg = new TagParserDoneEventArgs(filename);
            TagParserDoneEvent?.Invoke(arg);
        }

        private void TagParserError(Exception e)
        {
            TagParserErrorEvent.Invoke(new TagParserErrorEventArgs(e));
        }
    }

    public class TagParserDoneEventArgs : EventArgs
    {
        /// <summary>
        /// The initializer is always overwritten by the constructor, so File holds whatever name
        /// was passed, null included.
        /// </summary>
        public string File { get; } = string.Empty;
        public TagParserDoneEventArgs(string filename)
        {
            File = filename;
        }
    }

    public class TagParserErrorEventArgs : EventArgs
    {
        public TagParserErrorEventArgs(Exception error)
        {
            TagParserError = error;
        }

        public Exception TagParserError { get; }
    }
}
