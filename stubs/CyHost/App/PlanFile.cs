// Part of the stand-in CAD host: stands in for the host's building import; reads the stand-in's small text plan format.
// Format: one element a line, metres, numbers with a dot, `#` starts a comment; a NAME is one word or a "quoted text":
// `building NAME`, `story NAME LEVEL`, `wall THICKNESS x1 y1 x2 y2` (along that axis), `room NAME x1 y1 x2 y2 ...` (floor contour).
using System.Globalization;
using System.IO;
using System.Text;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>Reads a plan text file into a document: a story foil (BFoilAEC) per story with its walls and floors.</summary>
    public static class PlanFile
    {
        private static readonly string[] Keywords = { "building", "story", "wall", "room" };

        /// <summary>True when the file's first element line starts with a plan keyword.</summary>
        public static bool IsPlanFile(string path)
        {
            if (!File.Exists(path))
                return false;
            using (StreamReader reader = new StreamReader(path, Encoding.UTF8, true))
            {
                for (int i = 0; i < 4096; i++)
                {
                    string line = reader.ReadLine();
                    if (line == null)
                        return false;
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    if (line.IndexOf('\0') >= 0)
                        return false;
                    string first = line.Split(new[] { ' ', '\t' }, 2)[0];
                    return Keywords.Contains(first.ToLowerInvariant());
                }
            }
            return false;
        }

        /// <summary>Reads the plan file into a new document; the first story's foil is the active foil.</summary>
        public static Document Open(string path)
        {
            Document document = new Document();
            BBuilding building = null;
            BFoilAEC storyFoil = null;
            int lineNumber = 0;

            foreach (string rawLine in File.ReadAllLines(path, Encoding.UTF8))
            {
                lineNumber++;
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                try
                {
                    List<string> words = Split(line);
                    string keyword = words[0].ToLowerInvariant();
                    switch (keyword)
                    {
                        case "building":
                            Expect(words, 2, "building NAME");
                            building = new BBuilding(words[1]);
                            break;
                        case "story":
                            Expect(words, 3, "story NAME LEVEL");
                            BStory story = new BStory(building ?? (building = new BBuilding(string.Empty)), words[1], Number(words[2]));
                            storyFoil = new BFoilAEC(document, story);
                            document.AddFoil(storyFoil);
                            if (document.Foils.Count == 1)
                                document.ActiveFoil = storyFoil;
                            break;
                        case "wall":
                            {
                                Expect(words, 6, "wall THICKNESS x1 y1 x2 y2");
                                BFoilAEC foil = storyFoil ?? throw new FormatException("a wall needs a story above it");
                                double level = foil.Story.Level;
                                double thickness = Number(words[1]);
                                if (thickness <= 0)
                                    throw new FormatException("the wall thickness must be positive");
                                BaseWall wall = new BaseWall(document,
                                    new Vector3(Number(words[2]), Number(words[3]), level),
                                    new Vector3(Number(words[4]), Number(words[5]), level),
                                    thickness);
                                document.Insert(wall, foil, Document.UndoMode.NoUndo);
                                break;
                            }
                        case "room":
                            {
                                if (words.Count < 8 || (words.Count - 2) % 2 != 0)
                                    throw new FormatException("expected: room NAME x1 y1 x2 y2 x3 y3 ...");
                                BFoilAEC foil = storyFoil ?? throw new FormatException("a room needs a story above it");
                                Poly3 contour = new Poly3 { Closed = true };
                                for (int i = 2; i < words.Count; i += 2)
                                    contour.Points.Add(new Vector3(Number(words[i]), Number(words[i + 1]), foil.Story.Level));
                                BaseFloor floor = new BaseFloor(document, contour);
                                if (floor.Properties.OfType<BaseProperties>().FirstOrDefault() is BaseProperties props)
                                    props.ObjectName = words[1];
                                document.Insert(floor, foil, Document.UndoMode.NoUndo);
                                break;
                            }
                        default:
                            throw new FormatException($"unknown element '{words[0]}'");
                    }
                }
                catch (FormatException ex)
                {
                    throw new FormatException($"{path}:{lineNumber}: {ex.Message}", ex);
                }
            }
            if (document.Foils.Count == 0)
                throw new FormatException($"{path}: the plan has no story");
            return document;
        }

        private static void Expect(List<string> words, int count, string form)
        {
            if (words.Count != count)
                throw new FormatException("expected: " + form);
        }

        private static double Number(string word)
        {
            if (!double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                throw new FormatException($"'{word}' is not a number");
            return value;
        }

        /// <summary>Splits a line into words; a "quoted text" is one word.</summary>
        private static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i]))
                {
                    i++;
                    continue;
                }
                if (line[i] == '"')
                {
                    int end = line.IndexOf('"', i + 1);
                    if (end < 0)
                        throw new FormatException("a quoted name is not closed");
                    words.Add(line.Substring(i + 1, end - i - 1));
                    i = end + 1;
                    continue;
                }
                int start = i;
                while (i < line.Length && !char.IsWhiteSpace(line[i]))
                    i++;
                words.Add(line.Substring(start, i - start));
            }
            return words;
        }
    }
}
