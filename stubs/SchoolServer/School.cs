using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SchoolServer;

/// <summary>One record shape for every list in data.json; each list uses the fields it needs.</summary>
public class Rec
{
    public int id, school, standard, division, spec, subject, transport, by, year_start = 6, months = 12;
    public string name = "", title = "", msg = "", url = "", date = "", mobile = "", email = "", password = "",
        logo = "", file = "", status = "", mode = "", vehicle = "", driver = "", description = "",
        target = "", selection = "", time = "", gcm = "";
    public bool college, resigned, left;
    public List<int> schools = new(), children = new(), standards = new(), to = new(), a1 = new(), a2 = new();
    public List<string> images = new();
}

/// <summary>Attendance of one class on one day (school) or one lecture (college: subject and time set).
/// marks[student] = { first half, second half }, each "P", "A" or null.</summary>
public class Att
{
    public int id, std, div, spec, sub;
    public DateTime day;
    public string time = "", by = "";
    public Dictionary<int, string[]> marks = new();
}

/// <summary>The records (loaded from data.json) and everything the app sends while the server runs.</summary>
public static class Db
{
    public static readonly object Gate = new();
    public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public static readonly JsonSerializerOptions Out = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    public static Dictionary<string, List<Rec>> D = new();
    public static readonly List<Att> Atts = new();
    public static readonly HashSet<string> Read = new();               // "type|notice id|reader"
    public static readonly Dictionary<string, byte[]> Uploads = new(); // served under /Contents/
    public static readonly List<Rec> Thoughts = new();
    public static string ContentsDir = "";

    public static void Load(string dir)
    {
        ContentsDir = Path.Combine(dir, "Contents");
        var opt = new JsonSerializerOptions { IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip };
        using var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "data.json")));
        foreach (var p in doc.RootElement.EnumerateObject())
            if (p.Value.ValueKind == JsonValueKind.Array) D[p.Name] = p.Value.Deserialize<List<Rec>>(opt);
        foreach (var r in L("attendance"))   // seeded attendance: everyone present but the listed absentees
        {
            var a = new Att { id = Atts.Count + 1, std = r.standard, div = r.division, spec = r.spec, sub = r.subject, time = r.time, day = Day(r.date, SchoolOfStd(r.standard)) };
            foreach (var s in Class(r.standard, r.division, r.spec))
                a.marks[s.id] = r.subject > 0 ? new[] { r.a1.Contains(s.id) ? "A" : "P", null }
                                              : new[] { r.a1.Contains(s.id) ? "A" : "P", r.a2.Contains(s.id) ? "A" : "P" };
            Atts.Add(a);
        }
    }

    public static List<Rec> L(string k) => D.TryGetValue(k, out var l) ? l : D[k] = new List<Rec>();
    public static Rec Get(string k, int id) => L(k).FirstOrDefault(r => r.id == id);
    public static int NextId(string k) => L(k).Select(r => r.id).DefaultIfEmpty().Max() + 1;
    public static Rec Stu(int id) => Get("students", id);
    public static Rec Std(int id) => Get("standards", id);
    public static Rec School(int id) => Get("schools", id);
    public static int SchoolOfStd(int std) => Std(std)?.school ?? 0;
    public static int SchoolOf(Rec student) => SchoolOfStd(student?.standard ?? 0);
    public static IEnumerable<Rec> Stds(int school) => L("standards").Where(s => s.school == school);

    /// <summary>Students of a class: the division or the specialization narrows it when given (not 0).</summary>
    public static IEnumerable<Rec> Class(int std, int div, int spec = 0) =>
        L("students").Where(s => s.standard == std && !s.left && (div == 0 || s.division == div) && (spec == 0 || s.spec == spec));

    /// <summary>"Teacher", "Parent" or "Principal" accounts matching a test.</summary>
    public static Rec Acc(string type, Func<Rec, bool> test) =>
        L(type == "Teacher" ? "teachers" : type == "Principal" ? "principals" : type == "Parent" ? "parents" : "-").FirstOrDefault(test);
    public static bool Same(string a, string b) => !string.IsNullOrWhiteSpace(a) && string.Equals(a.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
    public static Rec Teacher(string mobile) => Acc("Teacher", t => Same(t.mobile, mobile));
    public static Rec Principal(string mobileOrEmail) => Acc("Principal", p => Same(p.mobile, mobileOrEmail) || Same(p.email, mobileOrEmail));
    public static IEnumerable<Rec> StaffSchools(string mobile) =>   // a teacher's schools, or a principal's
        (Teacher(mobile)?.schools ?? new List<int>()).Concat(Principal(mobile) is Rec p ? new[] { p.school } : new int[0]).Select(School).Where(s => s != null);

    /// <summary>The school's current academic year, 'months' months long: from month year_start, or, where year_start
    /// is 0 or less, from that many months before this month, so that today lies well inside it on any day.</summary>
    public static (DateTime start, DateTime end) Year(int school)
    {
        var s = School(school) ?? new Rec(); var now = DateTime.Today;
        var start = s.year_start > 0 ? new DateTime(now.Month >= s.year_start ? now.Year : now.Year - 1, s.year_start, 1)
            : new DateTime(now.Year, now.Month, 1).AddMonths(s.year_start);
        return (start, start.AddMonths(s.months).AddDays(-1));
    }

    /// <summary>A data date: "+N"/"-N" days from today, "MM-dd" in the school's academic year, or a full date.</summary>
    public static DateTime Day(string s, int school)
    {
        s = (s ?? "").Trim();
        if (s.StartsWith("+") || s.StartsWith("-")) return DateTime.Today.AddDays(int.Parse(s, Inv));
        if (s.Length == 5 && s[2] == '-')
        {
            var (start, _) = Year(school); int m = int.Parse(s[..2]), d = int.Parse(s[3..]);
            return new DateTime(m >= start.Month ? start.Year : start.Year + 1, m, d);
        }
        return ParseDate(s) ?? DateTime.Today;
    }

    static readonly string[] Formats = { "dd-MMM-yyyy", "d-MMM-yyyy", "dd MMM yyyy", "d MMM yyyy", "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "dd/MM/yyyy", "M/d/yyyy h:mm:ss tt", "M/d/yyyy" };
    public static DateTime? ParseDate(string s) =>
        DateTime.TryParseExact(s?.Trim(), Formats, Inv, DateTimeStyles.AllowWhiteSpaces, out var d) ? d
        : DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d) ? d : null;

    public static string Dash(DateTime d) => d.ToString("dd-MMM-yyyy", Inv);   // what the app sends
    public static string Spaced(DateTime d) => d.ToString("dd MMM yyyy", Inv); // what the calendars compare
    public static string Stamp(Rec r) { var d = Day(r.date, r.school); return d.TimeOfDay == TimeSpan.Zero ? Dash(d) : d.ToString("dd-MMM-yyyy hh:mm tt", Inv); }
    public static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm", Inv);

    public static bool IsHoliday(int std, DateTime d) => Holidays(std).Any(h => Day(h.date, h.school) == d.Date);
    public static IEnumerable<Rec> Holidays(int std) =>
        L("holidays").Where(h => h.school == SchoolOfStd(std) && (h.standards.Count == 0 || h.standards.Contains(std)));

    public static Att FindAtt(DateTime d, int std, int div, int spec, int sub, string time) =>
        Atts.FirstOrDefault(a => a.day == d.Date && a.std == std && a.div == div && a.spec == spec && a.sub == sub && a.time == (time ?? ""));

    /// <summary>P both halves, A both, F first half only, S second half only (a half not taken counts as the other).</summary>
    public static string Code(string[] m)
    {
        if (m == null) return "";
        string f = m[0] ?? m[1], s = m[1] ?? m[0];
        return f == s ? f : f == "P" ? "F" : "S";
    }
    public static string Text(string code) =>
        code switch { "P" => "Present", "A" => "Absent", "F" => "1st Half Present", "S" => "2nd Half Present", _ => "Not Taken" };

    public static void Say(string what) => Console.WriteLine("    >> " + what);
}
