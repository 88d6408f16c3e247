// Stand-in for the feedback service at api.weather.example/feedback: stores each posted
// {contact, content} as one line of feedback.jsonl in the server's data folder and answers
// "success".
using System.IO;

namespace Services
{
    static class Feedback
    {
        static readonly object Lock = new object();

        public static string Store(Call call)
        {
            if (call.Body == null)
            {
                return "error";
            }
            lock (Lock)
            {
                File.AppendAllText(Path.Combine(call.DataFolder, "feedback.jsonl"), Server.Json(call.Body) + "\n");
            }
            return "success";
        }
    }
}
