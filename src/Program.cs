/*
 * Reads the OBJ text file named by the first argument and rewrites the face lines whose corners
 * repeat a vertex index. Triangles and quads that collapse to a line or point are commented out
 * with a leading '#'. Quads with a single repeated pair become triangles. Every line is trimmed,
 * all lines are written to the input path plus "_new.obj", and the two counts are printed.
 */
using System;
using System.IO;

namespace objCleaner
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 1) {
                Console.Error.WriteLine("need files!");
                return;
            }

            TextReader tr = new StreamReader(args[0]);
            string contents = tr.ReadToEnd();
            tr.Close();

            // Splitting on '\n' and then stripping '\r' accepts both LF and CRLF input.
            string[] lines = contents.Split(new char[] { '\n' });
            int deleted = 0, reduced = 0;
            for (int i = 0; i < lines.Length; i++) {
                var line = lines[i];
                line = line.TrimEnd(new char[] { '\r' });
                line = line.Trim();
                lines[i] = line;

                if (line.StartsWith("f") && !line.Contains("  ")) {
                    // The split is on single spaces; a face with repeated spaces is left unchanged.
                    var linfo = line.Split(new char[] { ' ' });
                    if (linfo.Length == 5) {     // quad
                        int[] indices = new int[4];
                        for (int j = 1; j < 5; j++) {
                            // A corner may be "v", "v/vt", "v/vt/vn" or "v//vn", and only the
                            // vertex index before the first '/' is compared. int.Parse throws on a
                            // non-numeric index, which ends the run before any output is written.
                            indices[j - 1] = int.Parse(linfo[j].Split(new char[] { '/' })[0]);
                        }
                        // True when three of the four corners share a vertex index, or they form two
                        // pairs, leaving at most two distinct points, for example 5 5 9 5 or 5 9 5 9.
                        if (Are3Same(indices[0], indices[1], indices[2], indices[3]) || (indices[0] == indices[1] && indices[2] == indices[3])
                            || (indices[0] == indices[2] && indices[1] == indices[3]) || (indices[0] == indices[3] && indices[1] == indices[2])) {
                            // only a line or point
                            lines[i] = "#" + lines[i];
                            deleted++;
                        } else if (indices[0] == indices[1]) {
                            // For corners 5 5 9 7, the second corner is dropped, giving f 5 9 7.
                            // The original tokens are kept, so texture and normal parts survive.
                            lines[i] = "f " + linfo[1] + " " + linfo[3] + " " + linfo[4];
                            reduced++;
                        } else if (indices[0] == indices[2] || indices[1] == indices[2]) {
                            // For 5 9 5 7, the third corner repeats an earlier one and is dropped,
                            // giving f 5 9 7.
                            lines[i] = "f " + linfo[1] + " " + linfo[2] + " " + linfo[4];
                            reduced++;
                        } else if (indices[0] == indices[3] || indices[1] == indices[3] || indices[2] == indices[3]) {
                            // The fourth corner repeats an earlier one and is dropped. If all four
                            // indices differ, no branch matches and the line stays as trimmed.
                            lines[i] = "f " + linfo[1] + " " + linfo[2] + " " + linfo[3];
                            reduced++;
                        }
                    } else if (linfo.Length == 4) {  // tri
                        int[] indices = new int[3];
                        for (int j = 1; j < 4; j++) {
                            indices[j - 1] = int.Parse(linfo[j].Split(new char[] { '/' })[0]);
                        }
                        // Any repeated index in a triangle leaves at most two distinct points.
                        if (indices[0] == indices[1] || indices[0] == indices[2] || indices[1] == indices[2]) {
                            // only a line or point
                            lines[i] = "#" + lines[i];
                            deleted++;
                        }
                    }
                }
            }

            // Passing false overwrites any existing output file, and the input file is not
            // modified.
            TextWriter tw = new StreamWriter(args[0] + "_new.obj",false);
            foreach (var line in lines) {
                tw.WriteLine(line);
            }
            tw.Close();

            Console.WriteLine("deleted {0} lines, reduced {1} lines", deleted, reduced);
        }

        /// <summary>
        /// The four checks cover every choice of three positions out of four, so the result is true
        /// whenever at least three values are equal.
        /// </summary>
        private static bool Are3Same(int v1, int v2, int v3, int v4)
        {
            return (v1 == v2 && v1 == v3) || (v1 == v2 && v1 == v4) || (v1 == v3 && v1 == v4) || (v2 == v3 && v2 == v4);
        }
    }
}
