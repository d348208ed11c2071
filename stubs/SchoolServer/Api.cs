/*
 * Answers one form POST at a time. Handle stores the form lookup and base URL in the static fields
 * F and Base, which every helper reads, so two requests handled at once would see each other's
 * fields. It switches on the ActionType field and replies with plain words such as success or
 * failed, with a JSON string literal, or with a JSON array built by J; an ActionType it does not
 * know gives failed. New attendance goes through Save, and teachers' posts through ClassPost and
 * Add. Uploaded images are attached afterwards by Keep to an assignment or notice found by its
 * text.
 */
using System.Text.Json;
using static SchoolServer.Db;

namespace SchoolServer;

/// <summary>Answers each ActionType in the shape its caller in SelleBex/src/NetOps parses:
/// raw text, a JSON string literal (DeserializeObject&lt;string&gt;), or a JSON array.</summary>
public static class Api
{
    const string Suspended = "Your account has been suspended, contact your Administrator";
    static string Base = "";                                   // scheme://host of the current request
    static Func<string, string> F = _ => "";                   // form field, "" when absent
    static readonly Random Rng = new();

    static string J(object o) => JsonSerializer.Serialize(o, Out);
    static int I(string s) => int.TryParse(s?.Trim(), out var n) ? n : 0;
    static List<int> Ids(string s) => (s ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(I).Where(n => n != 0).Distinct().ToList();
    static string Abs(string u) => string.IsNullOrEmpty(u) ? "" : u.StartsWith("/") ? Base + u : u;
    static string Img(string name) => Base + "/Contents/" + Uri.EscapeDataString(name);
    static string Otp() => Rng.Next(1000, 10000).ToString();
    static DateTime? Date() => ParseDate(F("date"));
    static string Name(Rec teacher) => teacher?.name ?? "";

    /// <summary>A student as List&lt;StudentDetails&gt; reads it (every value a string).</summary>
    static Dictionary<string, object> Row(Rec s, string imagePath = "Show Details") => new()
    {
        ["student_id"] = s.id.ToString(), ["student_name"] = s.name, ["standard_id"] = s.standard.ToString(),
        ["division_id"] = s.division.ToString(), ["school_id"] = SchoolOf(s).ToString(), ["ImagePath"] = imagePath, ["CheckImage"] = "Untick.png",
    };
    static string Rows(IEnumerable<Dictionary<string, object>> rows) => J(rows.ToList());
    static string Students(IEnumerable<Rec> l, Func<Rec, string> img = null) => Rows(l.Select(s => Row(s, img?.Invoke(s) ?? "Show Details")));

    /// <summary>Holidays as the calendars read them: one row per standard and day, with the academic year as range.</summary>
    static string HolidayRows(IEnumerable<int> stds) => J(stds.SelectMany(std =>
    {
        var (start, end) = Year(SchoolOfStd(std));
        return Holidays(std).OrderBy(h => Day(h.date, h.school)).Select(h => new
        { std_ids = std, start_date = Spaced(start), end_date = Spaced(end), date = Spaced(Day(h.date, h.school)), Status = h.status, description = h.name });
    }).ToList());

    static string Months(int school)
    {
        var (start, _) = Year(school);
        return J(Enumerable.Range(0, School(school)?.months ?? 0).Select(i => new { MonthYear = start.AddMonths(i).ToString("MMM yyyy", Inv) }).ToList());
    }

    static IEnumerable<Rec> Newest(IEnumerable<Rec> l) => l.OrderByDescending(r => Day(r.date, r.school)).ThenByDescending(r => r.id);

    // Principal notices a parent (of student s) or a teacher (t) can see.
    static IEnumerable<Rec> NoticesFor(Rec s, Rec t, int school) => Newest(L("notices").Where(n => n.school == school && (n.target == "All"
        || s != null && n.target == "Parent" && n.to.Contains(s.standard) || t != null && n.target == "Teacher" && n.to.Contains(t.id))));

    // Attendance: (date, standard, division, specialization, subject, time); the college sends "NoDiv"/"NoSpec".
    static Att FindSchool() => Date() is DateTime d ? FindAtt(d, I(F("standard_id")), I(F("division_id")), 0, 0, "") : null;
    static Att FindCollege(string spec, string sub) => Date() is DateTime d ? FindAtt(d, I(F("standard_id")), I(F("division_id")), I(F(spec)), I(F(sub)), F("time")) : null;
    static void Mark(Att a, int half, string ids, string mark, HashSet<int> kids)
    {
        foreach (var id in Ids(ids).Where(kids.Contains))
            (a.marks.TryGetValue(id, out var m) ? m : a.marks[id] = new string[2])[half] = mark;
    }
    static string StatusRows(Att a, IEnumerable<Rec> kids) => a == null ? "[]" : Rows(kids.Select(s =>
    {
        a.marks.TryGetValue(s.id, out var m); var r = Row(s, Text(Code(m)));
        r["Status"] = Code(m); r["Status1"] = m?[0] ?? ""; r["Status2"] = m?[1] ?? ""; r["id"] = a.id.ToString();
        return r;
    }));
    static string DayText(Rec s, DateTime d)   // a student's attendance on a day, as button text
    {
        if (IsHoliday(s.standard, d)) return "Holiday";
        var a = Atts.FirstOrDefault(x => x.day == d.Date && x.sub == 0 && x.marks.ContainsKey(s.id));
        return Text(Code(a?.marks[s.id]));
    }
    static string Save(Att a, string first, string firstAbsent, string second, string secondAbsent, bool update)
    {
        var d = Date();
        if (d == null || Std(a.std) == null || a.div == 0 && a.spec == 0) return "failed";
        if (a.div != 0 && Get("divisions", a.div)?.standard != a.std || a.spec != 0 && Get("specializations", a.spec)?.standard != a.std
            || a.sub != 0 && Get("subjects", a.sub)?.standard != a.std) return "failed";
        var kids = Class(a.std, a.div, a.spec).Select(s => s.id).ToHashSet();
        var old = FindAtt(d.Value, a.std, a.div, a.spec, a.sub, a.time);
        if (update) { if (old == null) return "failed"; a = old; }
        else
        {
            if (IsHoliday(a.std, d.Value)) return "Holiday";
            if (old != null) return "Allready";
            a.day = d.Value.Date; a.id = Atts.Select(x => x.id).DefaultIfEmpty().Max() + 1; a.by = F("mobileNo");
        }
        Mark(a, 0, first, "P", kids); Mark(a, 0, firstAbsent, "A", kids); Mark(a, 1, second, "P", kids); Mark(a, 1, secondAbsent, "A", kids);
        if (!update) { if (a.marks.Count == 0) return "failed"; Atts.Add(a); }
        return "success";
    }

    static string Add(string list, Rec r) { r.id = NextId(list); r.date = Now(); L(list).Add(r); return "success"; }

    /// <summary>Handles one POST; returns the reply body.</summary>
    public static string Handle(Func<string, string> form, string baseUrl, string path, List<(string name, byte[] data)> files)
    {
        F = form; Base = baseUrl;
        Rec s = Stu(I(F("studentId"))), t, p;
        switch (F("ActionType"))
        {
            // ---- accounts ----
            case "checkMobileNo":
                p = Acc(F("accountType"), r => Same(r.mobile, F("mobileNo")));
                if (p == null) return "failed";
                if (p.resigned) return Suspended;
                if (p.password != "") return "AllReadyRegister";
                var code = Otp(); Say($"SMS to {p.mobile}: your SelleBex verification code is {code}");
                return code;
            case "updateEmailPass":
                p = Acc(F("accountType"), r => Same(r.mobile, F("mobileNo")));
                if (p == null || p.resigned || F("emailId").Trim() == "" || F("password") == "") return "failed";
                p.email = F("emailId").Trim(); p.password = F("password");
                return "success";
            case "loginFromserver":
                p = Acc(F("accountType"), r => Same(r.email, F("emailId")) && r.password != "" && r.password == F("password"));
                return p == null ? "failed" : p.resigned ? Suspended : "success";
            case "checkLogin":
                p = Acc(F("accountType"), r => Same(r.email, F("emailEntry")) && r.password != "" && r.password == F("passEntry"));
                return p == null ? "failed" : p.resigned ? Suspended : "success-" + p.mobile;
            case "FetchSchoolLogo":
                p = Principal(F("emailEntry"));
                if (p == null) return "[]";
                code = Otp(); Say($"SMS to {p.mobile}: your SelleBex login code is {code}");
                return J(new[] { new { OTP = code, school_id = p.school, priniciple_mobileno = p.mobile, profile_pictureName = School(p.school)?.logo } });
            case "checkIsResign":
                t = Teacher(F("_mobileNo"));
                return t == null ? "failed" : t.resigned ? Suspended : "Active";
            case "forgotPasswordMailSent":
                p = Acc(F("_accountType"), r => Same(r.mobile, F("_mobileNo")));
                if (p == null || p.password == "") return "failed";
                Say($"E-mail to {p.email}: your SelleBex password is {p.password}");
                return "success";
            case "PasswordMailSent":
                p = new[] { "Teacher", "Parent", "Principal" }.Select(k => Acc(k, r => Same(r.email, F("_Email")))).FirstOrDefault(r => r != null);
                if (p == null) return "failed";
                Say($"E-mail to {p.email}: your SelleBex password is {p.password}");
                return "success";
            case "ProfileEmail":
                return J(Acc(F("type"), r => Same(r.mobile, F("mobileNo")))?.email ?? "");
            case "ProfileChange":
                p = Acc(F("_Type"), r => Same(r.mobile, F("_Id")));
                if (p == null || F("value").Trim() == "") return "failed";
                if (F("flag") == "1") p.password = F("value"); else if (F("flag") == "2") p.email = F("value").Trim(); else return "failed";
                Say($"Profile of {p.mobile} changed ({(F("flag") == "1" ? "password" : "e-mail")})");
                return "success";
            case "UpdateGcmid":
                p = Acc(F("accountType"), r => Same(r.mobile, F("mobileNo")));
                if (p == null) return "failed";
                p.gcm = F("gcm_id");
                return "success";
            case "FetchSchoolDetail":
                if (F("accountType") == "Teacher" && Teacher(F("mobileNo")) is Rec te)
                    return J(te.schools.Select(School).Where(x => x != null).Select(x => new { school_id = x.id, school_name = x.name, profile_pictureName = x.logo, status = !te.resigned }).ToList());
                p = Acc(F("accountType") == "Parent" ? "Parent" : "-", r => Same(r.mobile, F("mobileNo")));
                return p == null ? "[]" : J(p.children.Select(c => School(SchoolOf(Stu(c)))).Where(x => x != null).DistinctBy(x => x.id)
                    .Select(x => new { school_id = x.id, school_name = x.name, profile_pictureName = x.logo, status = true }).ToList());
            case "StudentNameFetch":
                p = Acc("Parent", r => Same(r.mobile, F("mobileNo")));
                return p == null ? "[]" : J(p.children.Select(Stu).Where(c => c != null && SchoolOf(c) == I(F("schoolId")))
                    .Select(c => new { student_id = c.id, student_name = c.name, isLeft = c.left, standard_id = c.standard, division_id = c.division }).ToList());
            case "NotificationCount":
                s = Stu(I(F("standard_id")));
                return s == null ? "0" : NoticesFor(s, null, SchoolOf(s)).Count(n => !Read.Contains($"Parent|{n.id}|{s.id}")).ToString();
            case "checkisCollege":
                return School(I(F("schoolId")))?.college == true ? "True" : "False";

            // ---- classes, holidays, months ----
            case "FetchClasses":
                return !StaffSchools(F("mobileNo")).Any(x => x.id == I(F("school_id"))) ? "[]"
                    : J(Stds(I(F("school_id"))).Select(x => new { standard = x.name, standard_id = x.id }).ToList());
            case "FetchDivision":
                return !StaffSchools(F("mobileNo")).Any(x => x.id == I(F("school_id"))) ? "[]"
                    : J(L("divisions").Where(d => SchoolOfStd(d.standard) == I(F("school_id"))).Select(d => new { division = d.name, division_id = d.id, standard_id = d.standard }).ToList());
            case "FetchClassDiv":
            case "FetchprincipalClassDiv":
                var school = F("ActionType") == "FetchClassDiv" ? (StaffSchools(F("mobileNo")).Any(x => x.id == I(F("school_id"))) ? I(F("school_id")) : 0) : Principal(F("emailId"))?.school ?? 0;
                return J(L("divisions").Where(d => SchoolOfStd(d.standard) == school)
                    .Select(d => new { standard = Std(d.standard).name, standard_id = d.standard, division = d.name, division_id = d.id }).ToList());
            case "HolidayFetch":
                return HolidayRows(StaffSchools(F("_studentId")).SelectMany(x => Stds(x.id)).Select(x => x.id).Distinct());
            case "HolidayPrincipalFetch":
                return HolidayRows(Stds(Principal(F("emailId"))?.school ?? 0).Select(x => x.id));
            case "StudentHolidayFetch":
                s = Stu(I(F("_studentId")));
                return HolidayRows(s == null ? new int[0] : new[] { s.standard });
            case "templeteMonthFetch":
                return Months(SchoolOfStd(I(F("standard_id"))) is var ss && ss != 0 ? ss : I(F("school_id")));
            case "StudenttempleteMonthFetch":
                s = Stu(I(F("standard_id")));
                return s == null ? "[]" : Months(SchoolOf(s));
            case "FetchSpecialization":
                return J(L("specializations").Where(x => x.standard == I(F("standard_id"))).Select(x => new { Specialization_name = x.name, Specialization_id = x.id }).ToList());
            case "FetchSubject":
                return J(L("subjects").Where(x => x.standard == I(F("standard_id")) && x.spec == I(F("spec_id"))).Select(x => new { Short_form = x.name, Subject_id = x.id }).ToList());
            case "StudentSubjectFetchCollege":
                s = Stu(I(F("standard_id")));
                return s == null ? "[]" : J(L("subjects").Where(x => x.standard == s.standard && (x.spec == 0 || x.spec == s.spec)).Select(x => new { Short_form = x.name, Subject_id = x.id }).ToList());

            // ---- student lists ----
            case "GetStudListClassWise_withDate":
            case "GetStudListClassWise_withDatecollege":
                return !StaffSchools(F("mobileNo")).Any(x => x.id == SchoolOfStd(I(F("standard_id")))) ? "[]"
                    : Students(Class(I(F("standard_id")), I(F("division_id")), I(F("spec_id"))));
            case "GetPrStudListClassWise":
                return Principal(F("emailId"))?.school != SchoolOfStd(I(F("standard_id"))) ? "[]" : Students(Class(I(F("standard_id")), I(F("division_id"))));
            case "GetStudDetails":
                s = Stu(I(F("student_id")));
                return s == null ? "[]" : Students(new[] { s });
            case "StudentAttendanceStatus":
                return s == null || Date() == null ? "[]" : Students(new[] { s }, x => DayText(x, Date().Value));
            case "AttendanceStatus":
                return Date() == null ? "[]" : Students(Class(I(F("standard_id")), I(F("division_id"))), x => DayText(x, Date().Value));
            case "GetSelectedStudList":
                return Students(Ids(F("_studentlist")).Select(Stu).Where(x => x != null));
            case "GetSelectedCategoryList":
                return Rows(Ids(F("_studentlist")).Select(Std).Where(x => x != null).Select(x => new Dictionary<string, object> { ["student_id"] = x.id.ToString(), ["student_name"] = "Std " + x.name }));
            case "GetSelectedTeacherList":
                return Rows(Ids(F("_studentlist")).Select(i => Get("teachers", i)).Where(x => x != null).Select(x => new Dictionary<string, object> { ["student_id"] = x.id.ToString(), ["student_name"] = x.name }));
            case "Getcategorylist":
                var cats = F("type") == "Teacher"
                    ? L("teachers").Where(x => !x.resigned && x.schools.Contains(I(F("schoolid")))).Select(x => (x.id, x.name))
                    : F("type") == "Parent" ? Stds(I(F("schoolid"))).Select(x => (x.id, "Std " + x.name)) : new (int, string)[0];
                return Rows(cats.Select(c => new Dictionary<string, object> { ["student_id"] = c.Item1.ToString(), ["student_name"] = c.Item2, ["ImagePath"] = "", ["CheckImage"] = "Untick.png" }));

            // ---- school attendance ----
            case "checkAtteAllready":
                return (F("sub_id") != "" ? FindCollege("spec_id", "sub_id") : FindSchool()) != null ? "AllReady" : "OK";
            case "saveStudentAttendance":
            case "UpdateStudentAttendance":
                var up = F("ActionType") == "UpdateStudentAttendance";
                return J(Save(new Att { std = I(F("standardId")), div = I(F("divisionId")) }, F("StudentFristHalPresent"), F("StudentFristHalAbsent"),
                    F("StudentSecondHalfPresent"), F(up ? "StudentSecondHalfAbsent" : "StudentSecondHalAbsent"), up));
            case "GetStudList":
            case "GetStudListStdDiv":
                return StatusRows(FindSchool(), Class(I(F("standard_id")), I(F("division_id"))));
            case "StudentAttendanceFetch":
                s = Stu(I(F("_studentId")));
                return J(Atts.Where(a => s != null && a.sub == 0 && a.marks.ContainsKey(s.id)).OrderBy(a => a.day)
                    .Select(a => new { date = Spaced(a.day), Status = Code(a.marks[s.id]) }).ToList());

            // ---- college attendance ----
            case "SaveStudAttendanceCollege":
            case "UpdateStudAttendanceCollege":
                return Save(new Att { std = I(F("standard_id")), div = I(F("division_id")), spec = I(F("specId")), sub = I(F("subId")), time = F("time") },
                    F("FirstHalfPresentList"), F("FirstHalfAbsentList"), "", "", F("ActionType").StartsWith("Update"));
            case "AttendanceStatusCollege":
                var lecture = FindCollege("specId", "subId");
                return Students(Class(I(F("standard_id")), I(F("division_id")), I(F("specId"))),
                    x => lecture != null && lecture.marks.TryGetValue(x.id, out var mk) ? Text(Code(mk)) : "Not Taken");
            case "GetStudListCollege":
                return StatusRows(FindCollege("specId", "subId"), Class(I(F("standard_id")), I(F("division_id")), I(F("specId"))));
            case "StudentAttendanceFetchCollege":
                s = Stu(I(F("_studentId")));
                return J(Atts.Where(a => s != null && a.sub != 0 && a.marks.ContainsKey(s.id) && a.day.Month == I(F("_month")) && a.day.Year == I(F("_year"))
                        && (I(F("_sub_id")) == 0 || a.sub == I(F("_sub_id")))).OrderBy(a => a.day).ThenBy(a => a.time)
                    .Select(a => new { monthcount = a.day.Month.ToString(), sub = Get("subjects", a.sub)?.name ?? "", time = a.time, date = Dash(a.day), Status = Text(Code(a.marks[s.id])), subId = a.sub.ToString() }).ToList());

            // ---- images, events, knowledge ----
            case "GetTimeTable":
            case "getScoreImage":
                if (s == null || I(F("school_id")) != 0 && I(F("school_id")) != SchoolOf(s)) return "[]";
                return J(L(F("ActionType") == "GetTimeTable" ? "timetables" : "scores").Where(x => x.standard == s.standard).Select(x => new { DocumentFileName = x.file }).ToList());
            case "GetEventList":
                return s == null ? "[]" : J(L("events").Where(e => e.school == SchoolOf(s)).OrderBy(e => Day(e.date, e.school))
                    .Select(e => new { id = e.id.ToString(), event_name = e.name, event_date = Dash(Day(e.date, e.school)), url = Abs(e.url) }).ToList());
            case "GetEventDesc":
                var ev = Get("events", I(F("eventId")));
                return ev == null ? "[]" : J(new[] { new { event_name = ev.name, event_date = Dash(Day(ev.date, ev.school)), event_discription = ev.msg, url1 = Abs(ev.url) } });
            case "GetKnowledgeList":
                return J(Newest(L("knowledge").Where(k => k.school == I(F("school_id")))).Select(k => new { id = k.id.ToString(), title = k.title, created_at = Stamp(k), url = Abs(k.url) }).ToList());
            case "GetKnowledgeDesc":
                var kn = Get("knowledge", I(F("eventId")));
                return kn == null ? "[]" : J(new[] { new { title = kn.title, msg = kn.msg, url1 = Abs(kn.url) } });
            case "fetchPrinHistory":
                p = Principal(F("emailId"));
                var hist = p == null ? new List<Rec>() : F("action") == "Knowledge" ? L("knowledge")
                    : L("notices").Where(n => n.target == F("action") switch { "Notification" => "All", "NotificationParent" => "Parent", "NotificationTeacher" => "Teacher", _ => "-" });
                return J(Newest(hist.Where(n => n.school == p.school)).Select(n => new { id = n.id.ToString(), title = n.title, created_at = Stamp(n), url = Abs(n.url) }).ToList());
            case "fetchOfficeNotificationDetails":
                return J(Newest(L("office").Where(o => StaffSchools(F("mobileNo")).Any(x => x.id == o.school)))
                    .Select(o => new { id = o.id.ToString(), title = o.title, msg = o.msg, created = Stamp(o), url = Abs(o.url) }).ToList());
            case "GetUrlListByStd":
                if (F("mobileNo") != "Principal" && !StaffSchools(F("mobileNo")).Any(x => x.id == I(F("_Schoolid")))) return "[]";
                return J(L("links").Where(l => l.school == I(F("_Schoolid"))).Select(l => new { id = l.id.ToString(), msg = l.title, url = Abs(l.url) }).ToList());

            // ---- teachers' notifications and assignments ----
            case "saveTeacherPostNotification":
                return ClassPost("teacher_notes", "div_ID_id", F("notificationText"), new Rec { msg = F("notificationText"), url = F("url") });
            case "GetParentNotiList":
            case "GetTeacherNotificationList":
                t = Teacher(F("mobileNo"));
                var notes = L("teacher_notes").Where(n => s != null ? n.to.Contains(s.id) : t != null ? n.by == t.id : F("mobileNo") == "" && n.school == I(F("school_id")));
                return J(Newest(notes).Select(n => new { id = n.id.ToString(), msg = n.msg, teacher_name = Name(Get("teachers", n.by)), created_at = Stamp(n), url = Abs(n.url) }).ToList());
            case "GetParentNotiDetails":
                var note = Get("teacher_notes", I(F("notiId")));
                return note == null ? "[]" : J(new[] { new { created = Stamp(note), msg = note.msg, teacher_name = Name(Get("teachers", note.by)), url = Abs(note.url) } });
            case "GetAssignmentList":
            case "GetTeacherAssignmentList":
                t = Teacher(F("mobileNo"));
                var asg = L("assignments").Where(n => s != null ? n.to.Contains(s.id) : t != null && n.by == t.id);
                return J(Newest(asg).Select(n => new { id = n.id.ToString(), title = n.title, teacher_name = Name(Get("teachers", n.by)), created_at = Stamp(n), url1 = Abs(n.url) }).ToList());
            case "GetAssignmentDesc":
                var a1 = Get("assignments", I(F("assignmentId")));
                return a1 == null ? "[]" : J((a1.images.Count == 0 ? new List<string> { "" } : a1.images).Select(i =>
                    new { title = a1.title, created_at = Stamp(a1), teacher_name = Name(Get("teachers", a1.by)), url1 = Abs(a1.url), url = i == "" ? "" : Img(i) }).ToList());
            case "FetchStudentList":
                var item = Get(F("Type") switch { "Assignment" => "assignments", "Notification" => "teacher_notes", "Parent" or "Teacher" => "notices", _ => "-" }, I(F("Id")));
                return item == null ? "" : string.Join(",", item.to);

            // ---- principal ----
            case "principalKnowledgePost":
                p = Principal(F("emailId"));
                if (p == null || F("Title").Trim() == "" || F("knowledgeEntry").Trim() == "" || F("action") is not ("Knowledge" or "Notification")) return "failed";
                var post = new Rec { school = p.school, by = p.id, title = F("Title"), msg = F("knowledgeEntry"), url = F("url"), target = "All" };
                return Add(F("action") == "Knowledge" ? "knowledge" : "notices", post);
            case "InsertNotificationForPrincipalAndTeacher":
                p = Principal(F("_emailId"));
                var kind = F("_action");
                if (p == null || kind is not ("Parent" or "Teacher") || F("_Title").Trim() == "") return "failed";
                var all = kind == "Parent" ? Stds(p.school).Select(x => x.id).ToList() : L("teachers").Where(x => x.schools.Contains(p.school) && !x.resigned).Select(x => x.id).ToList();
                var chosen = F("_seletionType").Contains("Multiple") ? Ids(F("_selectRowType")).Where(all.Contains).ToList() : all;
                if (chosen.Count == 0) return "failed";
                return Add("notices", new Rec { school = p.school, by = p.id, target = kind, selection = F("_seletionType"), to = chosen, title = F("_Title"), msg = F("_knowledgeEntry"), url = F("url") });
            case "savePrinciplePostNotifications":   // one image of the principal's latest notice with this title
                p = Principal(F("mobileNo"));
                return Keep(p == null || p.school != I(F("school_id")) ? null : Newest(L("notices").Where(n => n.by == p.id && n.title == F("assignmentEntry"))).FirstOrDefault(), "notice", files);
            case "fetchNotificationDetails":
                var who = F("type") == "Parent" ? Stu(I(F("id"))) : null;
                t = F("type") == "Teacher" ? Teacher(F("id")) : null;
                if (who == null && (t == null || !t.schools.Contains(I(F("school_id"))))) return "[]";
                return J(NoticesFor(who, t, who != null ? SchoolOf(who) : I(F("school_id"))).Select(n => new { id = n.id.ToString(), title = n.title, created_at = Stamp(n), url = Abs(n.url) }).ToList());
            case "readnotification":
                if (Get("notices", I(F("notificationid"))) == null) return "failed";
                Read.Add($"{F("accountType")}|{I(F("notificationid"))}|{F("studid")}");
                return "success";
            case "GetNotificationDesc":
                var n1 = Get("notices", I(F("eventId")));
                return n1 == null ? "[]" : J((n1.images.Count == 0 ? new List<string> { "" } : n1.images).Select(i =>
                    new { title = n1.title, msg = n1.msg, created_at = Stamp(n1), url1 = Abs(n1.url), url = i == "" ? "" : Img(i) }).ToList());
            case "ThoughtsOfTheDay":
                p = Principal(F("emailId"));
                if (p == null || F("Title").Trim() == "") return J("failed");
                Say($"Thought of the day at {School(p.school)?.name}: {F("Title")}");
                return J(Add2(Thoughts, new Rec { school = p.school, by = p.id, title = F("Title") }));

            // ---- transport ----
            case "transportDetailsFetch":
                if (s == null || Date() == null) return "[]";
                var tr = Get("transports", s.transport);
                var mode = s.mode != "" ? s.mode : "Parent";
                string Part(string x) => x.Replace('-', ' ');
                return J(new[] { new { student_id = s.id.ToString(), student_name = s.name, Status = DayText(s, Date().Value), ModeOfTransport = mode,
                    Transport_Id = tr?.id.ToString() ?? "", Trasport_Master = tr?.name ?? "",
                    TransName = tr == null || mode is "Parent" or "Alone" ? "" : $"{Part(tr.name)}-{Part(tr.vehicle)}-{Part(tr.driver)}-{Part(tr.description)}" } });

            // ---- assignments: the text, audience and link, then each image on its own (multipart) ----
            case "saveTeacherPostAssignment":
                return ClassPost("assignments", "div_Id", F("assignmentEntry"), new Rec { title = F("assignmentEntry"), url = F("filepath") });
            case "saveTeacherPostAssignments":   // one image of the assignment saveTeacherPostAssignment recorded last for this teacher, class, division and text
                t = Teacher(F("mobileNo"));
                return Keep(t == null ? null : L("assignments").LastOrDefault(x => x.by == t.id && x.standard == I(F("standard_id")) && x.division == I(F("div_Id")) && x.title == F("assignmentEntry")), "assignment", files);
            default:
                return "failed";
        }
    }

    static string Add2(List<Rec> l, Rec r) { r.id = l.Count + 1; r.date = Now(); l.Add(r); return "success"; }

    /// <summary>A teacher's post to a division: to all its students, or to those picked ("Multiple" in selectionName).</summary>
    static string ClassPost(string list, string divField, string text, Rec post)
    {
        var t = Teacher(F("mobileNo")); int std = I(F("standard_id")), div = I(F(divField));
        var kids = Class(std, div).Select(x => x.id).ToList();
        var to = F("selectionName").Contains("Multiple") ? Ids(F("selectRows")).Where(kids.Contains).ToList() : kids;
        if (t == null || div == 0 || to.Count == 0 || text.Trim() == "") return "failed";
        post.school = SchoolOfStd(std); post.by = t.id; post.standard = std; post.division = div; post.selection = F("selectionName"); post.to = to;
        return Add(list, post);
    }

    /// <summary>Keeps uploaded images (served under /Contents/) as images of item, an assignment or a notice.</summary>
    static string Keep(Rec item, string what, List<(string name, byte[] data)> files)
    {
        if (item == null || files.Count == 0) return "failed";
        foreach (var (name, data) in files)
        {
            var saved = $"upload{Uploads.Count + 1}_{Path.GetFileName(name.Replace('\\', '/')).Trim('"', ' ')}";
            Uploads[saved] = data; item.images.Add(saved);
            Say($"Saved {saved} ({data.Length} bytes) for {what} {item.id}");
        }
        return "success";
    }
}
