/*
 * Converts between a Shift-JIS byte stream with embedded marker sequences and a string in which
 * numbers appear as #{digits} and nouns as ${name}. Parse reads bytes until a three-byte
 * terminator, picking a branch from a marker or from the range of the current byte. Source walks
 * the string with anchored regular expressions and ends with that same terminator. Unmarked
 * half-width kana bytes stand for hiragana in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using TaltaTra.IO;

namespace TaltaTra.Message
{
    /// <summary>
    /// 通常文を表す
    /// </summary>
    public class TextMessage : Message
    {
        /// <summary>
        /// 変換に使用するエンコーディング
        /// </summary>
        private readonly static Encoding encoding =
            Encoding.GetEncoding("Shift-JIS");

        /// <summary>
        /// 文字列の終了文字
        /// </summary>
        private readonly static byte[] Suffix
            = new byte[] { 0x05, 0x05, 0x05 };

        /// <summary>
        /// フォーマット表現のプレフィックス
        /// </summary>
        private readonly static byte[] FormatPrefix =
            new byte[] { 0x02, 0x8C, };

        /// <summary>
        /// フォーマット表現のサフィックス
        /// </summary>
        private readonly static byte[] FormatSuffix =
            new byte[] { 0x62, };

        /// <summary>
        /// 全角カタカナのプレフィックス
        /// </summary>
        private readonly static byte[] FullKanaPrefix =
            new byte[] { 0x1b, 0x4b };

        /// <summary>
        /// 全角カタカナのサフィックス
        /// </summary>
        private readonly static byte[] FullKanaSuffix =
            new byte[] { 0x1b, 0x48 };

        /// <summary>
        /// 半角カタカナのプレフィックス
        /// </summary>
        private readonly static byte[] HalfKanaPrefix =
            new byte[] { 0x1b, 0x6b };

        /// <summary>
        /// 半角カタカナのサフィックス
        /// </summary>
        private readonly static byte[] HalfKanaSuffix =
            new byte[] { 0x1b, 0x48 };

        /// <summary>
        /// 文字列を表す
        /// </summary>
        public readonly string Text;

        /// <summary>
        /// 通常文を生成する
        /// </summary>
        public TextMessage(string text)
        {
            Text = text;
        }

        /// <summary>
        /// バイト列のソースから通常文を生成する
        /// </summary>
        public static TextMessage Parse(ByteReader source)
        {
            var builder = new StringBuilder();
            // The loop ends only when the terminator is found. Source always appends it at the
            // end, so its output ends here.
            while (!check(source, Suffix))
            {
                // フォーマット表現を解析する
                if (check(source, FormatPrefix))
                {
                    // After 02 8C there must be a number followed by 0x62; anything else throws.
                    var n = Number.Parse(source);
                    if (n == null || !check(source, FormatSuffix))
                        throw new ArgumentException();
                    builder.Append("#{" + n.Text + "}");
                    continue;
                }
                // 全角カタカナを解析する
                if (check(source, FullKanaPrefix))
                {
                    // Full-width katakana is stored as half-width kana bytes (0xA6 to 0xDF)
                    // between 1B 4B and 1B 48, then decoded and widened. The run is collected
                    // first, and Skip then moves past that many bytes before the closing marker is
                    // checked.
                    var bytes =
                        source.TakeWhile(b => isHalfKana(b)).ToArray();
                    builder.Append(
                        Strings.StrConv(encoding.GetString(bytes),
                            VbStrConv.Wide));
                    source.Skip(bytes.Length);
                    if (!check(source, FullKanaSuffix))
                        throw new ArgumentException();
                    continue;
                }
                // 半角カタカナを解析する
                if (check(source, HalfKanaPrefix))
                {
                    // This is the same run format, but between 1B 6B and 1B 48 and kept
                    // half-width.
                    var bytes =
                        source.TakeWhile(b => isHalfKana(b)).ToArray();
                    builder.Append(encoding.GetString(bytes));
                    source.Skip(bytes.Length);
                    if (!check(source, HalfKanaSuffix))
                        throw new ArgumentException();
                    continue;
                }
                // 全角文字を解析する
                if (isFull(source.Current))
                {
                    var i = 0;
                    // The counter i rises for every byte examined, so even positions are taken as
                    // trail bytes without a test and odd positions must pass isFull. For 82 A0 82
                    // A2 41, the scan takes four bytes and stops at 41.
                    var bytes =
                        source.TakeWhile(b => ++i % 2 == 0 || isFull(b))
                        .ToArray();
                    builder.Append(encoding.GetString(bytes));
                    source.Skip(bytes.Length);
                    continue;
                }
                // ひらがなを解析する
                if (isHalfKana(source.Current))
                {
                    var bytes =
                        source.TakeWhile(b => isHalfKana(b)).ToArray();
                    builder.Append(
                        Strings.StrConv(Strings.StrConv(encoding.GetString(bytes),
                            VbStrConv.Wide), VbStrConv.Hiragana));
                    source.Skip(bytes.Length);
                    continue;
                }
                // 固有名詞を解析する
                if (Noun.Prefix == source.Current)
                {
                    var n = Noun.Parse(source);
                    if (n == null) throw new ArgumentException();
                    builder.Append("${" + n.Text + "}");
                    continue;
                }
                // 改行を解析する
                if (0x0A == source.Current)
                {
                    // A 0x0A byte becomes CRLF, and Source turns each CRLF back into a single
                    // 0x0A.
                    builder.Append("\r\n");
                    source.Skip(1);
                    continue;
                }
                // Any other byte, such as ASCII, is decoded alone as one character.
                builder.Append(
                    encoding.GetString(new byte[] { source.Current }));
                source.Skip(1);
            }
            return new TextMessage(builder.ToString());
        }

        /// <summary>
        /// Lead-byte ranges are 0x80 to 0xA0 and 0xE0 to 0xFF; the kana range 0xA6 to 0xDF lies
        /// outside both.
        /// </summary>
        private static bool isFull(byte b) {
            if (0x80 <= b && b <= 0xA0) return true;
            else if (0xE0 <= b && b <= 0xFF) return true;
            else return false;
        }
        /// <summary>
        /// 半角カナを表すかどうか調べる
        /// </summary>
        private static bool isHalfKana(byte b)
        {
            if (0xA6 <= b && b <= 0xDF) return true;
            else return false;
        }

        /// <summary>
        /// 半角その他を表すかどうか調べる
        /// </summary>
        private static bool isHalfOther(byte b)
        {
            if (0x21 <= b && b <= 0x7E) return true;
            else if (0xA1 <= b && b <= 0xA5) return true;
            else if (b == 0x0D || b == 0x0A) return true;
            else return false;
        }

        public override IEnumerable<byte> Source
        {
            get
            {
                // バイト列を作る
                var str = this.Text.Replace("\r\n", "\n");
                // Each pattern is anchored at the start and uses Singleline, so the trailing (.*)
                // captures the whole remainder, including newlines, for the next pass.
                var fullKanaRegx =
                    new Regex(@"^([ァ-ヴー]+)(.*)$", RegexOptions.Singleline);
                var halfKanaRegx =
                    new Regex(@"^([ｦ-ﾟ]+)(.*)$", RegexOptions.Singleline);
                var hiraganaRegx =
                    new Regex(@"^([ぁ-ゔー]+)(.*)$", RegexOptions.Singleline);
                var formatRegx =
                    new Regex(@"^#\{([0-9]+)\}(.*)$", RegexOptions.Singleline);
                var nounRegx =
                    new Regex(@"^\$\{(.+?)\}(.*)$", RegexOptions.Singleline);
                // Branches are tried in order: full-width katakana, half-width katakana, hiragana,
                // format, noun, then a single character. Because ー belongs to both the katakana
                // and hiragana classes, "ーあ" sends ー to the katakana branch and leaves "あ".
                while (str != string.Empty)
                {
                    // 全角カタカナを解析する
                    if (fullKanaRegx.IsMatch(str))
                    {
                        // The katakana is narrowed to half-width before encoding, which is the
                        // form Parse widens again.
                        var m = fullKanaRegx.Match(str);
                        // 全角カナのプレフィックスを追加する
                        foreach (var b in FullKanaPrefix) yield return b;
                        // 全角カナを追加する
                        foreach (var b in encoding.GetBytes(
                            Strings.StrConv(m.Groups[1].Value,
                                VbStrConv.Narrow)))
                            yield return b;
                        // 全角カナのサフィックスを追加する
                        foreach (var b in FullKanaSuffix) yield return b;
                        // その他の部分をチェックに回す
                        str = m.Groups[2].Value;
                        continue;
                    }
                    // 半角カタカナを解析する
                    if (halfKanaRegx.IsMatch(str))
                    {
                        var m = halfKanaRegx.Match(str);
                        // 半角カナのプレフィックスを追加する
                        foreach (var b in HalfKanaPrefix) yield return b;
                        // 半角カナを追加する
                        foreach (var b in encoding.GetBytes(m.Groups[1].Value))
                            yield return b;
                        // 半角カナのサフィックスを追加する
                        foreach (var b in HalfKanaSuffix) yield return b;
                        // その他の部分をチェックに回す
                        str = m.Groups[2].Value;
                        continue;
                    }
                    // ひらがなを解析する
                    if (hiraganaRegx.IsMatch(str))
                    {
                        // Hiragana becomes half-width katakana written with no marker, which Parse
                        // reads back as hiragana.
                        var m = hiraganaRegx.Match(str);
                        // ひらがなを追加する
                        foreach (var b in encoding.GetBytes(
                            Strings.StrConv(m.Groups[1].Value,
                                VbStrConv.Narrow | VbStrConv.Katakana)))
                            yield return b;
                        // その他の部分をチェックに回す
                        str = m.Groups[2].Value;
                        continue;
                    }
                    // フォーマット表現を解析する
                    if (formatRegx.IsMatch(str))
                    {
                        // Only decimal digits match, so #{x} fails this branch and is written
                        // character by character.
                        var m = formatRegx.Match(str);
                        // フォーマット記法のプレフィックスを追加する
                        foreach (var b in FormatPrefix) yield return b;
                        // 数字を追加する
                        foreach (var b in encoding.GetBytes(m.Groups[1].Value))
                            yield return b;
                        // フォーマット記法のサフィックスを追加する
                        foreach (var b in FormatSuffix) yield return b;
                        // その他の部分をチェックに回す
                        str = m.Groups[2].Value;
                        continue;
                    }
                    // 固有名詞を解析する
                    if (nounRegx.IsMatch(str))
                    {
                        // The lazy .+? stops at the first closing brace, so "${A}b}" gives noun
                        // "A" and leaves "b}".
                        var m = nounRegx.Match(str);
                        var noun = new Noun(m.Groups[1].Value);
                        // 固有名詞を追加する
                        foreach (var b in noun.Source) yield return b;
                        // その他の部分をチェックに回す
                        str = m.Groups[2].Value;
                        continue;
                    }
                    // Text that no pattern matches is encoded one character at a time, and each
                    // pass removes that character.
                    foreach (var b in encoding.GetBytes(str[0].ToString()))
                        yield return b;
                    str = str.Substring(1);
                }
                // 終了文字を追加する
                foreach (var b in Suffix) yield return b;
            }
        }
    }
}
