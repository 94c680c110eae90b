/*
 * String helpers that cut out the text between a start token and an end token. The out-parameter
 * overload of GetBetweenExcludeTokens reports where the matched end token finishes, so
 * GetAllBetween can walk a string pair by pair, while getMatch narrows a string through a Match
 * and its embedded matches. Replace and Trim work over whole string arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utilities
{
    class Util
    {
        /// <summary>
        /// Builds a new array from a list copy, so the source array is left unchanged; only
        /// elements containing from are rewritten.
        /// </summary>
        public static string[] Replace(string[] source, string from, string to)
        {
            List<string> lsSource = source.ToList<string>();
            for (int i = 0; i < lsSource.Count; i++)
            {
                if (lsSource[i].Contains(from))
                    lsSource[i] = lsSource[i].Replace(from, to);
            }
            return lsSource.ToArray();
        }

        /// <summary>
        /// First takes the text between match.Start and match.End, then narrows that result with
        /// each embedded match in list order; embedded matches of embedded matches are not visited.
        /// </summary>
        public static string getMatch(string source, Match match)
        {
            string s = string.Empty;
            s = GetBetweenExcludeTokens(source, match.Start, match.End, 0);
            for (int i = 0; i < match.EmbeddedMatches.Count; i++)
            {
                s = GetBetweenExcludeTokens(s, match.EmbeddedMatches[i].Start, match.EmbeddedMatches[i].End, 0);
            }
            return s;
        }
     
        /// <summary>
        /// Each call resumes just past the previous end token, so for "a[b]c[d]" with "[" and "]"
        /// from 0 the results are "b" and "d", and end finishes at -1. A pair with nothing between
        /// them also stops the loop.
        /// </summary>
        public static string[] GetAllBetween(string source, string start, string endMatch, ref int end)
        {
            List<string> lsResults = new List<string>();
            while (true)
            {
                string results = GetBetweenExcludeTokens(source, start, endMatch, end, out end);
                if (results.Length == 0)
                    break;
                else
                    lsResults.Add(results);
            }
            return lsResults.ToArray();
        }

        /// <summary>
        /// Trims in place and returns the same array it was given.
        /// </summary>
        public static string[] Trim(string[] list)
        {
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = list[i].Trim();
            }
            return list;
        }
        /// <summary>
        /// The Contains checks do not account for startMatch. An end token that only comes before
        /// the start token gives an empty string, and so does "[]x]" with "[" and "]".
        /// </summary>
        public static string GetBetweenExcludeTokens(string strSource, string strStart, string strEnd, int startMatch)
        {
            if (strSource.Contains(strStart) && strSource.Contains(strEnd))
            {
                int Start = strSource.IndexOf(strStart, startMatch) + strStart.Length;
                int End = strSource.IndexOf(strEnd, Start);
                if (End != -1)
                {
                    string result = strSource.Substring(Start, End - Start);
                    return result;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// On success End points just past the end token, ready for the next search; every failure,
        /// including an exception from IndexOf or Substring, sets End to -1 and returns empty.
        /// </summary>
        public static string GetBetweenExcludeTokens(string strSource, string strStart, string strEnd, int startMatch, out int End)
        {
            int Start;
            string result;
            if (strSource.Contains(strStart) && strSource.Contains(strEnd))
            {
                try
                {
                    Start = strSource.IndexOf(strStart, startMatch);
                    if (Start == -1)
                    {
                        End = -1;
                        return string.Empty;
                    }

                    Start += strStart.Length;

                    End = strSource.IndexOf(strEnd, Start);
                    result = strSource.Substring(Start, End - Start);
                    End = End + strEnd.Length;
                    return result;
                }
                catch (Exception)
                { End = -1; return string.Empty; }
            }
            else
            {
                End = -1;
                return string.Empty;
            }
        }

        public class Match
        {
            public string Start { get; set; }
            public string End { get; set; }
            public List<Match> EmbeddedMatches { get { return embeddedMatches; } set { embeddedMatches = value; } }
            List<Match> embeddedMatches = new List<Match>();
        }
    }
}
