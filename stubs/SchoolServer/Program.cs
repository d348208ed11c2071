// Stands in for the school's web server, which cannot be had: WebMethods.aspx (every form the app
// POSTs, dispatched on its ActionType field) and /Contents/<file> (logos, time-tables, scores and
// uploaded images). Records come from data.json beside this file; whatever the app sends is kept in
// memory while the server runs. The SMS/e-mail gateway is not rebuilt: OTPs and mailed passwords
// are written to this console instead.
//   dotnet run --project stubs/SchoolServer -- --urls http://127.0.0.1:5080
// and point the app at it with SELLEBEX_SERVER=http://127.0.0.1:5080/
using SchoolServer;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
var app = builder.Build();
Db.Load(AppContext.BaseDirectory);
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("School server listening on " + string.Join(", ", app.Urls)));

app.Run(async ctx =>
{
    var rq = ctx.Request;
    string label, type = "text/plain; charset=utf-8";
    byte[] body;
    if (HttpMethods.IsPost(rq.Method))
    {
        var form = rq.HasFormContentType ? await rq.ReadFormAsync() : FormCollection.Empty;
        var files = new List<(string, byte[])>();
        foreach (var f in form.Files)
        {
            using var ms = new MemoryStream();
            await f.CopyToAsync(ms);
            files.Add((f.FileName, ms.ToArray()));
        }
        string Field(string k) => form.TryGetValue(k, out var v) ? v.ToString() : "";
        string reply;
        label = Field("ActionType") is var a && a != "" ? a : "(no ActionType)";
        try { lock (Db.Gate) reply = Api.Handle(Field, $"{rq.Scheme}://{rq.Host}", rq.Path.Value ?? "/", files); }
        catch (Exception e) { reply = "failed"; Console.WriteLine($"    !! {label}: {e}"); }
        if (reply.StartsWith("[") || reply.StartsWith("\"")) type = "application/json; charset=utf-8";
        body = System.Text.Encoding.UTF8.GetBytes(reply);
    }
    else
    {
        var path = Uri.UnescapeDataString(rq.Path.Value ?? "/");
        var name = Path.GetFileName(path);
        label = "";
        body = null;
        lock (Db.Gate)
            if (path.StartsWith("/Contents/", StringComparison.OrdinalIgnoreCase) && name != "")
            {
                var file = Path.Combine(Db.ContentsDir, name);
                body = Db.Uploads.TryGetValue(name, out var up) ? up : File.Exists(file) ? File.ReadAllBytes(file) : null;
                type = Path.GetExtension(name).ToLowerInvariant() switch
                { ".png" => "image/png", ".jpg" or ".jpeg" => "image/jpeg", ".gif" => "image/gif", _ => "application/octet-stream" };
            }
            else if (Db.L("links").FirstOrDefault(l => l.url == path) is Rec link)   // the links teachers and the principal pick
            {
                body = System.Text.Encoding.UTF8.GetBytes($"<!doctype html><title>{link.title}</title><h1>{link.title}</h1><p>{Db.School(link.school)?.name}</p>");
                type = "text/html; charset=utf-8";
            }
        if (body == null) { ctx.Response.StatusCode = 404; body = System.Text.Encoding.UTF8.GetBytes("not found"); type = "text/plain"; }
    }
    Console.WriteLine($"{DateTime.Now:HH:mm:ss} {rq.Method} {rq.Path}{(label == "" ? "" : " " + label)} -> {ctx.Response.StatusCode}, {body.Length} bytes");
    ctx.Response.ContentType = type;
    await ctx.Response.Body.WriteAsync(body);
});

app.Run();
