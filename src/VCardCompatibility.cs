using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ExcelCsvToVCard
{
    public static class VCardLineFolder
    {
        /// <summary>
        /// Keeps each physical line within the octet limit by splitting at character
        /// boundaries of the UTF-8 encoding, so a multi-byte sequence is never cut.
        /// Continuation lines start with a single space.
        /// </summary>
        public static string FoldLines(string input, int maxOctetsPerLine = 75)
        {
            // Below 8 octets the input is returned unchanged.
            if (string.IsNullOrEmpty(input) || maxOctetsPerLine < 8) return input;

            // Input may use CRLF or LF line endings.
            string nl = Environment.NewLine;
            StringBuilder sb = new StringBuilder(input.Length + 32);
            bool first = true;
            // "\r\n" is listed first so CRLF splits as one break and no '\r' is left on a line.
            // Output always uses Environment.NewLine.
            foreach (string raw in input.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
            {
                // The separator is added before every line but the first, so empty input lines
                // still keep their place.
                if (!first) sb.Append(nl);
                first = false;
                AppendFoldedLineUtf8(sb, raw, maxOctetsPerLine, nl);
            }
            return sb.ToString();
        }

        public static readonly System.Text.Encoding Utf8NoBom = new System.Text.UTF8Encoding(false);

        /// <summary>
        /// Splits a single logical line at whatever character boundaries produce
        /// segments that each fit within maxOctets, checked by measuring the
        /// segment's actual UTF-8 byte length. A line that fits is written through
        /// unchanged; no character is ever split mid-surrogate or mid-sequence.
        /// </summary>
        private static void AppendFoldedLineUtf8(StringBuilder sb, string line, int maxOctets, string nl)
        {
            if (string.IsNullOrEmpty(line)) return;

            byte[] lineBytes = Utf8NoBom.GetBytes(line);
            // A line that already fits is appended as is, with no re-encoding.
            if (lineBytes.Length <= maxOctets)
            {
                sb.Append(line);
                return;
            }

            string contMarker = " ";
            int pos = 0;
            bool isFirstSegment = true;
            while (pos < lineBytes.Length)
            {
                // Continuation lines start with the one-space marker, so their content budget is
                // one octet smaller: with 75, the first segment takes up to 75 bytes and each
                // later one up to 74.
                int budget = isFirstSegment
                    ? maxOctets
                    : Math.Max(1, maxOctets - Utf8NoBom.GetByteCount(contMarker));

                int segmentBytes = SafeUtf8PrefixLength(lineBytes, pos, budget);
                // Should only be 0 if a single code point is itself wider than the budget;
                // emit at least one byte rather than looping forever.
                if (segmentBytes <= 0) segmentBytes = Math.Min(1, lineBytes.Length - pos);

                string segment = Utf8NoBom.GetString(lineBytes, pos, segmentBytes);
                if (!isFirstSegment)
                    sb.Append(nl).Append(contMarker);
                sb.Append(segment);
                pos += segmentBytes;
                isFirstSegment = false;
            }
        }

        /// <summary>
        /// The largest count of leading bytes from raw[start..] that (a) fits within
        /// maxBytes and (b) forms only complete, well-formed UTF-8 sequences — so a
        /// slice never ends mid-character. Returns 0 if even the first code point
        /// alone needs more than maxBytes.
        /// </summary>
        private static int SafeUtf8PrefixLength(byte[] raw, int start, int maxBytes)
        {
            if (maxBytes <= 0 || start >= raw.Length) return 0;
            // The first candidate is the budget, clamped to the bytes left; it shrinks one byte at
            // a time until it ends on a sequence boundary.
            int len = Math.Min(maxBytes, raw.Length - start);
            // Walk backwards from the byte budget until we land on a boundary where
            // the slice so far is complete, well-formed UTF-8 with nothing cut off.
            while (len > 0)
            {
                if (IsWellFormedUtf8Range(raw, start, len)) return len;
                len--;
            }
            return 0;
        }

        /// <summary>
        /// True iff raw[start..start+len] ends exactly on a complete, correctly
        /// continued UTF-8 sequence. Since raw already came from a valid
        /// Encoding.UTF8.GetBytes() of a string, we only need to verify we aren't
        /// slicing through the middle of one (trailing lead byte with too few
        /// continuation bytes, or a stray continuation byte at the split).
        /// </summary>
        private static bool IsWellFormedUtf8Range(byte[] b, int start, int len)
        {
            int i = start, end = start + len;
            while (i < end)
            {
                byte lead = b[i];
                int seqLen = Utf8CodePointByteLength(lead);
                // A lead that is a continuation byte (10xxxxxx) or invalid gets -1; a sequence
                // running past the slice end also fails.
                if (seqLen < 1 || i + seqLen > end) return false; // stray continuation / didn't fit
                for (int k = 1; k < seqLen; k++)
                {
                    byte cont = b[i + k];
                    // Every byte after the lead must be of the form 10xxxxxx.
                    if ((cont & 0xC0) != 0x80) return false;
                }
                i += seqLen;
            }
            return i == end;
        }

        private static int Utf8CodePointByteLength(byte lead)
        {
            // Lead bit patterns: 0xxxxxxx is 1 byte, 110xxxxx is 2, 1110xxxx is 3, 11110xxx is 4.
            if ((lead & 0x80) == 0) return 1;
            if ((lead & 0xE0) == 0xC0) return 2;
            if ((lead & 0xF0) == 0xE0) return 3;
            if ((lead & 0xF8) == 0xF0) return 4;
            return -1;
        }
    }

    /// <summary>The contacts app an export is shaped for. Outlook comes first: it is the default.</summary>
    public enum VCardCompatibilityFamily
    {
        Outlook,
        GoogleContacts,
        Android,
        IPhone,
        MacICloud
    }

    /// <summary>
    /// Picks the vCard version and a log display name for the target contacts app.
    /// Outlook gets vCard 2.1, Mac / iCloud gets 4.0, all others get 3.0.
    /// </summary>
    public static class VCardExportTargeting
    {
        /// <summary>
        /// Google Contacts, Android and iPhone all fall to 3.0.
        /// </summary>
        public static string RecommendedVersion(VCardCompatibilityFamily family)
        {
            switch (family)
            {
                case VCardCompatibilityFamily.Outlook:
                    return "2.1";
                case VCardCompatibilityFamily.MacICloud:
                    return "4.0";
                default:
                    return "3.0";
            }
        }

        /// <summary>
        /// Display name of the target preset with its vCard version, e.g. "Outlook (vCard 2.1)".
        /// </summary>
        public static string LoggingPresetName(VCardCompatibilityFamily family, string effectiveVersion)
        {
            switch (family)
            {
                case VCardCompatibilityFamily.Outlook:
                    return "Outlook (vCard " + effectiveVersion + ")";
                case VCardCompatibilityFamily.GoogleContacts:
                    return "Google Contacts (vCard " + effectiveVersion + ")";
                case VCardCompatibilityFamily.Android:
                    return "Android (vCard " + effectiveVersion + ")";
                case VCardCompatibilityFamily.IPhone:
                    return "iPhone (vCard " + effectiveVersion + ")";
                case VCardCompatibilityFamily.MacICloud:
                    return "Mac / iCloud (vCard " + effectiveVersion + ")";
                default:
                    return "Generic (vCard " + effectiveVersion + ")";
            }
        }
    }

    /// <summary>
    /// Settings that shape the TEL, EMAIL, ADR and BDAY lines for the target contacts app.
    /// </summary>
    public sealed class VCardExportLineProfile
    {
        public VCardCompatibilityFamily Family { get; set; }
        public string DefaultPhoneType { get; set; }   // e.g. AUTO, CELL, WORK, HOME
        public string EmailParamType { get; set; }       // e.g. INTERNET, WORK, PERSONAL
        public string AddressParamType { get; set; }     // e.g. WORK, HOME
        public bool UseOutlookShortTelSyntax { get { return Family == VCardCompatibilityFamily.Outlook; } }
        /// <summary>
        /// default(VCardCompatibilityFamily) is Outlook, the first member, so every family except
        /// Outlook writes ISO dates with dashes.
        /// </summary>
        public bool PreferIsoBirthday { get { return Family != default(VCardCompatibilityFamily); } }
        public bool UseLowercaseV4Parameters { get; set; }

        public static VCardExportLineProfile Create(VCardCompatibilityFamily family, string phoneType, string emailType, string adrType)
        {
            return new VCardExportLineProfile
            {
                Family = family,
                DefaultPhoneType = string.IsNullOrWhiteSpace(phoneType) ? "AUTO" : phoneType.Trim().ToUpperInvariant(),
                EmailParamType = string.IsNullOrWhiteSpace(emailType) ? "INTERNET" : emailType.Trim().ToUpperInvariant(),
                AddressParamType = string.IsNullOrWhiteSpace(adrType) ? "WORK" : adrType.Trim().ToUpperInvariant(),
                UseLowercaseV4Parameters = family == VCardCompatibilityFamily.MacICloud
            };
        }
    }

    public static class VCardCompatibilityFormatter
    {
        public static string ApplyToVCardBody(string body, VCardExportLineProfile profile)
        {
            // With no profile the body is returned unfolded and untouched.
            if (string.IsNullOrEmpty(body) || profile == null) return body;
            List<string> rawLines = UnfoldLines(body);
            StringBuilder sb = new StringBuilder(body.Length);
            foreach (string raw in rawLines)
            {
                // Blank lines are dropped, and AppendLine leaves the result ending with a newline.
                if (string.IsNullOrEmpty(raw)) continue;
                sb.AppendLine(TransformPropertyLine(raw, profile));
            }
            return sb.ToString();
        }

        private static List<string> UnfoldLines(string body)
        {
            List<string> result = new List<string>();
            using (StringReader reader = new StringReader(body))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // A line starting with a space or tab continues the previous one; exactly one
                    // leading whitespace character is removed before joining.
                    if (result.Count > 0 && line.Length > 0 && (line[0] == ' ' || line[0] == '\t'))
                        result[result.Count - 1] = result[result.Count - 1] + line.Substring(1);
                    else
                        result.Add(line);
                }
            }
            return result;
        }

        private static string TransformPropertyLine(string line, VCardExportLineProfile p)
        {
            int colon = line.IndexOf(':');
            // A line with no colon, or one that starts with a colon, has no property name and
            // passes through.
            if (colon <= 0) return line;
            string namePart = line.Substring(0, colon);
            string value = line.Substring(colon + 1);

            // Names are matched by prefix, case-insensitively, so parameters after the name do not
            // affect routing.
            if (namePart.StartsWith("BDAY", StringComparison.OrdinalIgnoreCase) ||
                namePart.StartsWith("ANNIVERSARY", StringComparison.OrdinalIgnoreCase))
                return TransformBday(namePart, value, p);

            if (namePart.StartsWith("TEL", StringComparison.OrdinalIgnoreCase))
                return TransformTel(namePart, value, p);

            if (namePart.StartsWith("EMAIL", StringComparison.OrdinalIgnoreCase))
                return TransformEmail(namePart, value, p);

            if (namePart.StartsWith("ADR", StringComparison.OrdinalIgnoreCase))
                return TransformAdr(namePart, value, p);

            return line;
        }

        private static string TransformBday(string namePart, string value, VCardExportLineProfile p)
        {
            if (string.IsNullOrWhiteSpace(value)) return namePart + ":" + value;

            // Non-digits are stripped and the first eight digits are read as yyyyMMdd:
            // "1985-03-07" gives "19850307", written back as "1985-03-07" or "19850307".
            string digits = Regex.Replace(value.Trim(), @"\D", "");
            DateTime dt;
            if (digits.Length >= 8 && DateTime.TryParseExact(digits.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                if (p.PreferIsoBirthday)
                    return namePart + ":" + dt.ToString("yyyy-MM-dd");
                return namePart + ":" + dt.ToString("yyyyMMdd");
            }

            // Fallback for values whose digits are not in year-month-day order; parsing uses the
            // invariant culture.
            if (DateTime.TryParse(value.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                if (p.PreferIsoBirthday)
                    return namePart + ":" + dt.ToString("yyyy-MM-dd");
                return namePart + ":" + dt.ToString("yyyyMMdd");
            }

            // A value that parses neither way is written back unchanged.
            return namePart + ":" + value;
        }


        private static string TransformTel(string namePart, string value, VCardExportLineProfile p)
        {
            // rest holds everything after "TEL", for example ";TYPE=CELL", or is empty for a bare
            // TEL.
            string rest = namePart.Length > 3 ? namePart.Substring(3) : string.Empty;
            if (p.UseOutlookShortTelSyntax)
            {
                rest = OutlookShortenTelParams(rest);
            }
            else
            {
                rest = GoogleExpandTelParams(rest, p);
            }
            return "TEL" + rest + ":" + value;
        }

        private static string OutlookShortenTelParams(string rest)
        {
            if (string.IsNullOrEmpty(rest)) return rest;
            // "TEL;TYPE=CELL" gives rest ";TYPE=CELL", which becomes ";;CELL"; the doubled
            // separators are then collapsed to ";CELL".
            rest = Regex.Replace(rest, @"TYPE=([A-Za-z0-9\-]+)", ";$1", RegexOptions.IgnoreCase);
            while (rest.Contains(";;")) rest = rest.Replace(";;", ";");
            return rest;
        }

        private static string GoogleExpandTelParams(string rest, VCardExportLineProfile p)
        {
            string defaultType = p != null ? p.DefaultPhoneType : "AUTO";
            if (string.IsNullOrEmpty(rest))
            {
                // AUTO means no type is added to a bare TEL.
                if (!string.IsNullOrEmpty(defaultType) && !defaultType.Equals("AUTO", StringComparison.OrdinalIgnoreCase))
                    return ";TYPE=" + FormatTypeToken(defaultType, p);
                return rest;
            }
            // Parameters that already contain TYPE= are kept exactly as they are.
            if (rest.IndexOf("TYPE=", StringComparison.OrdinalIgnoreCase) >= 0) return rest;

            bool useDefault = !string.IsNullOrEmpty(defaultType) && !defaultType.Equals("AUTO", StringComparison.OrdinalIgnoreCase);
            return TypeBareParams(rest, useDefault ? defaultType : null, p);
        }

        /// <summary>Bare parameters (2.1 style) become TYPE= ones; with none, the default type is added if there is one.</summary>
        private static string TypeBareParams(string parameters, string defaultType, VCardExportLineProfile p)
        {
            // Only tokens that sit directly after ';' and end at the next ';' or the end are
            // typed, so key=value parameters stay as they are: ";CELL;PREF" becomes
            // ";TYPE=CELL;TYPE=PREF".
            string typed = Regex.Replace(parameters, @";([A-Za-z0-9\-]+)(?=;|$)", m => ";TYPE=" + FormatTypeToken(m.Groups[1].Value, p));
            // The default is appended only when no bare token was rewritten, so an explicit type
            // is never joined by the default.
            if (typed == parameters && !string.IsNullOrEmpty(defaultType))
                typed += ";TYPE=" + FormatTypeToken(defaultType, p);
            return typed;
        }

        private static string FormatTypeToken(string token, VCardExportLineProfile p)
        {
            if (string.IsNullOrEmpty(token)) return token;
            if (p != null && p.UseLowercaseV4Parameters)
                return token.ToLowerInvariant();
            return token.ToUpperInvariant();
        }

        private static string TransformEmail(string namePart, string value, VCardExportLineProfile p)
        {
            if (p.UseOutlookShortTelSyntax)
                return "EMAIL:" + value;
            if (namePart.IndexOf("TYPE=", StringComparison.OrdinalIgnoreCase) < 0)
                return TypeBareParams(namePart, p.EmailParamType, p) + ":" + value;
            return namePart + ":" + value;
        }

        private static string TransformAdr(string namePart, string value, VCardExportLineProfile p)
        {
            string typeTok = p.AddressParamType ?? "WORK";
            if (p.UseOutlookShortTelSyntax)
            {
                // Outlook form drops the TYPE= prefix: "ADR;TYPE=HOME" becomes "ADR;HOME".
                string shortened = Regex.Replace(namePart, @"TYPE=([A-Za-z0-9\-]+)", "$1", RegexOptions.IgnoreCase);
                // A bare ADR gets the profile's address type so the line always carries one.
                if (shortened.Equals("ADR", StringComparison.OrdinalIgnoreCase))
                    shortened = "ADR;" + (p.UseLowercaseV4Parameters ? typeTok.ToLowerInvariant() : typeTok.ToUpperInvariant());
                return shortened + ":" + value;
            }
            if (namePart.IndexOf("TYPE=", StringComparison.OrdinalIgnoreCase) < 0)
                return TypeBareParams(namePart, typeTok, p) + ":" + value;
            return namePart + ":" + value;
        }
    }
}
