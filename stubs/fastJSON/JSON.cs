// Stand-in for fastJSON's JSON class: ToJSON hands on to System.Text.Json, public fields included.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace fastJSON
{
    public static class JSON
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static string ToJSON(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
    }
}
