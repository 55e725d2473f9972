// Stand-in for UnityEngine's Cursor, Input, KeyCode, QualitySettings, ScreenCapture and JsonUtility.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        static Cursor()
        {
            Engine.Resetting += () =>
            {
                lockState = CursorLockMode.None;
                visible = true;
            };
        }

        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    /// <summary>
    /// The old input manager: the mouse position and keys the host presses.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();

        static Input()
        {
            Engine.Resetting += () => downFrame.Clear();
        }

        public static Vector3 mousePosition => InputSystem.Mouse.current == null ? Vector3.zero : (Vector3)InputSystem.Mouse.current.position.ReadValue();

        /// <summary>
        /// Reads only what PressKey recorded, so it is true during exactly the frame after that
        /// call, whereas Unity's GetKeyDown reports real keyboard presses.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out int f) && f == Time.frameCount;

        /// <summary>
        /// Host: the key is down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) => downFrame[key] = Time.frameCount + 1;
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Print = 316
    }

    public static class QualitySettings
    {
        static QualitySettings()
        {
            Engine.Resetting += () => vSyncCount = 1;
        }

        public static int vSyncCount { get; set; } = 1;
    }

    /// <summary>
    /// Writes a blank (black) RGB PNG of the screen's size times superSize.
    /// </summary>
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            // The file is written at once with no rendered content, whereas Unity saves the frame
            // actually drawn, at the end of that frame.
            int w = Screen.width * Math.Max(1, superSize), h = Screen.height * Math.Max(1, superSize);
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + 3 * w];
                for (int y = 0; y < h; y++)
                {
                    zs.Write(row);
                }
            }
            byte[] ihdr = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(ihdr, w);
            BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), h);
            ihdr[8] = 8;
            ihdr[9] = 2;
            using FileStream f = File.Create(filename);
            f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(f, "IHDR", ihdr);
            Chunk(f, "IDAT", z.ToArray());
            Chunk(f, "IEND", Array.Empty<byte>());
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] t = Encoding.ASCII.GetBytes(type), n = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(n, data.Length);
            s.Write(n);
            s.Write(t);
            s.Write(data);
            BinaryPrimitives.WriteUInt32BigEndian(n, ~Crc(Crc(0xFFFFFFFF, t), data));
            s.Write(n);
        }

        private static uint Crc(uint c, byte[] bytes)
        {
            foreach (byte b in bytes)
            {
                c ^= b;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? (c >> 1) ^ 0xEDB88320 : c >> 1;
                }
            }
            return c;
        }
    }

    /// <summary>
    /// JSON of public and [SerializeField] fields, keys = field names, compact like Unity's.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            MemoryStream m = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(m, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                Write(w, obj);
            }
            return Encoding.UTF8.GetString(m.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            return (T)Read(doc.RootElement, typeof(T), null);
        }

        private static void Write(Utf8JsonWriter w, object o)
        {
            switch (o)
            {
                case null:
                    w.WriteNullValue();
                    break;
                case string s:
                    w.WriteStringValue(s);
                    break;
                case bool b:
                    w.WriteBooleanValue(b);
                    break;
                case float f:
                    w.WriteNumberValue(f);
                    break;
                case double d:
                    w.WriteNumberValue(d);
                    break;
                case IConvertible c when o.GetType().IsPrimitive || o is Enum:
                    w.WriteNumberValue(c.ToInt64(null));
                    break;
                // Arrays and lists also land here and are written as objects of their fields,
                // unlike Unity, which writes them as JSON arrays.
                default:
                    w.WriteStartObject();
                    foreach (FieldInfo f in Serializer.Fields(o.GetType()))
                    {
                        w.WritePropertyName(f.Name);
                        Write(w, f.GetValue(o));
                    }
                    w.WriteEndObject();
                    break;
            }
        }

        private static object Read(JsonElement e, Type t, object current)
        {
            if (t == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
            }
            if (t == typeof(bool))
            {
                return e.ValueKind == JsonValueKind.True;
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, e.GetInt64());
            }
            if (t.IsPrimitive)
            {
                return Convert.ChangeType(e.GetDouble(), t);
            }
            // A JSON array stops at this check and leaves the field as it was, so array and list
            // fields are never read, unlike Unity's FromJson.
            if (e.ValueKind != JsonValueKind.Object)
            {
                return current;
            }
            object o = current ?? Activator.CreateInstance(t);
            foreach (FieldInfo f in Serializer.Fields(t))
            {
                if (e.TryGetProperty(f.Name, out JsonElement v))
                {
                    f.SetValue(o, Read(v, f.FieldType, f.GetValue(o)));
                }
            }
            return o;
        }
    }
}
