using System.Text.RegularExpressions;

namespace CoreAssets
{
    public class Profanity
    {
        /// <summary>
        /// Filter out vulgar language from a string
        /// </summary>
        /// <param name="source">The string containing potentially vulgar language</param>
        /// <returns>A string with all but the first letter of vulgar words replaced by *'s</returns>
        public static string Filter(string source)
        {
            return Filter(source, "*");
        }

        /// <summary>
        /// Filter out vulgar language from a string, and replace matched words with the specified string
        /// </summary>
        /// <param name="source">The string containing potentially vulgar language</param>
        /// <param name="word">The word to replace vulgar language with</param>
        /// <returns>A string with vulgar words replaced by a specified string</returns>
        public static string Filter(string source, string word)
        {
            // get the first character of the filtered word. 
            // all replacements will be a repeat of this character.
            char filterChar = word[0];

            // evaluator that builds the replacement

            MatchEvaluator evaluator = delegate(Match match)
            {
                // Keeps the first letter of the match and pads to its full length, so "shit" with
                // "*" becomes "s***".
                return match.Groups[1].Value[0].ToString().PadRight(match.Length, filterChar);
            };

            // Entries are joined into one alternation without escaping, so an entry holding regex
            // metacharacters changes the pattern.
            string[] words = new string[] {
        "asshole"
        , "bitch"
        , "cock"
        , "cum"
        , "nigger"
        , "fucked"
        , "fuckin"
        , "fucking"
        , "bitches"
        , "dickless"
        , "boob"
        , "boobs"
        , "cunt"
        , "cunts"
        , "assholes"
        , "fuckers"
        , "shits"
        , "pisses"
        , "fucks"
        , "bitched"
        , "dicks"
        , "ass"
        , "pussys"
        , "cocks"
        , "cums"
        , "niggers"
        , "gook"
        , "gooks"
        , "bitche's"
        , "boob's"
        , "cunt's"
        , "asshole's"
        , "fucker's"
        , "shit's"
        , "piss's"
        , "fuck's"
        , "dick's"
        , "pussy's"
        , "pussies"
        , "pussie's"
        , "cock's"
        , "cum's"
        , "nigger's"
        , "gook's"
        , "bitchs"
        , "bitch's"
        , "dick's"
        , "horny"
        , "horney"
        , "tits"
        , "tit's"
        , "fag"
        , "lezbian"
        , "penis"
        , "penises"
        , "penis's"
        , "dick"
        , "fuck"
        , "fucker"
        , "fagit"
        , "fag's"
        , "fags"
        , "niger"
        , "nigers"
        , "niger's"
        , "piss"
        , "pussy"
        , "quim"
        , "shit"
        , "google"
        , "adblock"
        , "adsense"
        , "hack"
    };

            // The \b anchors match whole words only, so a listed word inside a longer word is left
            // alone. The pattern is rebuilt on every call.
            string pattern = string.Format(@"\b({0})\b", string.Join("|", words));

            // Matching ignores case, so capitalised variants are filtered as well.
            return Regex.Replace(source, pattern, evaluator, RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
    }
}
