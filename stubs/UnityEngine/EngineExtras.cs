// Stand-in for the Unity engine: the smaller namespaces the project names (UnityEngine.Assertions, UnityEngine.XR, UnityEngine.Android, Unity.Mathematics, Unity.Burst.Intrinsics).
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        readonly string user;
        public AssertionException(string message, string userMessage) : base(message) { user = userMessage; }
        public override string Message => user == null ? base.Message : base.Message + "\n" + user;
    }

    /// <summary>A failed assertion is logged as an assertion (or thrown when raiseExceptions is set), as in a development build.</summary>
    public static class Assert
    {
        public static bool raiseExceptions { get; set; }

        static void fail(string what, string message)
        {
            if (raiseExceptions) throw new AssertionException(what, message);
            Debug.LogError(message == null ? what : what + "\n" + message);
        }

        public static void IsTrue(bool condition, string message = null) { if (!condition) fail("Assertion failure. Value was False\nExpected: True", message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) fail("Assertion failure. Value was True\nExpected: False", message); }
        public static void IsNull(object value, string message = null) { if (!(value == null || (value is Object o && o == null))) fail("Assertion failure. Value was not Null", message); }
        public static void IsNotNull(object value, string message = null) { if (value == null || (value is Object o && o == null)) fail("Assertion failure. Value was Null", message); }
        public static void AreEqual<T>(T expected, T actual, string message = null) { if (!EqualityComparer<T>.Default.Equals(expected, actual)) fail("Assertion failure. Values are not equal.\nExpected: " + expected + " == " + actual, message); }
        public static void AreNotEqual<T>(T expected, T actual, string message = null) { if (EqualityComparer<T>.Default.Equals(expected, actual)) fail("Assertion failure. Values are equal.\nExpected: " + expected + " != " + actual, message); }
        public static void AreApproximatelyEqual(float expected, float actual, float tolerance = 0.00001f, string message = null) { if (Math.Abs(expected - actual) > tolerance) fail("Assertion failure. Values are not close enough.\nExpected: " + expected + " == " + actual, message); }
        public static void AreNotApproximatelyEqual(float expected, float actual, float tolerance = 0.00001f, string message = null) { if (Math.Abs(expected - actual) <= tolerance) fail("Assertion failure. Values are too close.\nExpected: " + expected + " != " + actual, message); }
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool enabled { get; set; }
        public static bool isDeviceActive => false;
        public static string loadedDeviceName => "";
        public static string[] supportedDevices => new string[0];
        public static float eyeTextureResolutionScale { get; set; } = 1f;
        public static float renderViewportScale { get; set; } = 1f;
        /// <summary>
        /// No XR device is ever loaded in this stub. LoadDeviceByName does nothing, and
        /// isDeviceActive, loadedDeviceName and supportedDevices give fixed empty values, whereas
        /// Unity reports and loads real devices.
        /// </summary>
        public static void LoadDeviceByName(string deviceName) { }
    }
}

namespace UnityEngine.Android
{
    /// <summary>No Android permission is ever granted outside Android.</summary>
    public struct Permission
    {
        public const string Camera = "android.permission.CAMERA";
        public const string Microphone = "android.permission.RECORD_AUDIO";
        public const string FineLocation = "android.permission.ACCESS_FINE_LOCATION";
        public const string CoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
        public const string ExternalStorageRead = "android.permission.READ_EXTERNAL_STORAGE";
        public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";
        public static bool HasUserAuthorizedPermission(string permission) => false;
        /// <summary>
        /// Requests are ignored here: no dialog appears and nothing changes, unlike Unity on
        /// Android, which asks the user.
        /// </summary>
        public static void RequestUserPermission(string permission) { }
        public static void RequestUserPermissions(string[] permissions) { }
    }
}

#pragma warning disable CS8981 // the package's own lower-case type names
namespace Unity.Mathematics
{
    public struct float3 : IEquatable<float3>
    {
        public float x, y, z;
        public float3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float3(float v) { x = y = z = v; }
        public static float3 zero => default;
        public static float3 operator +(float3 a, float3 b) => new float3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float3 operator -(float3 a, float3 b) => new float3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float3 operator -(float3 a) => new float3(-a.x, -a.y, -a.z);
        public static float3 operator *(float3 a, float3 b) => new float3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float3 operator *(float3 a, float b) => new float3(a.x * b, a.y * b, a.z * b);
        public static float3 operator *(float a, float3 b) => b * a;
        public static float3 operator /(float3 a, float b) => new float3(a.x / b, a.y / b, a.z / b);
        public static implicit operator float3(UnityEngine.Vector3 v) => new float3(v.x, v.y, v.z);
        public static implicit operator UnityEngine.Vector3(float3 v) => new UnityEngine.Vector3(v.x, v.y, v.z);
        public bool Equals(float3 o) => x == o.x && y == o.y && z == o.z;
        public override bool Equals(object o) => o is float3 f && Equals(f);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => "float3(" + x + "f, " + y + "f, " + z + "f)";
    }

    public static class math
    {
        public const float PI = 3.14159265f;
        public const float EPSILON = 1.1920929e-7f;
        public static float3 float3(float x, float y, float z) => new float3(x, y, z);
        public static float abs(float x) => Math.Abs(x);
        public static float sqrt(float x) => MathF.Sqrt(x);
        public static float sin(float x) => MathF.Sin(x);
        public static float cos(float x) => MathF.Cos(x);
        public static float tan(float x) => MathF.Tan(x);
        public static float asin(float x) => MathF.Asin(x);
        public static float acos(float x) => MathF.Acos(x);
        public static float atan(float x) => MathF.Atan(x);
        public static float atan2(float y, float x) => MathF.Atan2(y, x);
        public static float min(float a, float b) => Math.Min(a, b);
        public static float max(float a, float b) => Math.Max(a, b);
        public static int min(int a, int b) => Math.Min(a, b);
        public static int max(int a, int b) => Math.Max(a, b);
        public static float clamp(float x, float a, float b) => Math.Max(a, Math.Min(b, x));
        public static float saturate(float x) => clamp(x, 0f, 1f);
        public static float lerp(float a, float b, float t) => a + (b - a) * t;
        public static float radians(float x) => x * (PI / 180f);
        public static float degrees(float x) => x * (180f / PI);
        public static float floor(float x) => MathF.Floor(x);
        public static float ceil(float x) => MathF.Ceiling(x);
        public static float round(float x) => MathF.Round(x);
        public static float pow(float x, float y) => MathF.Pow(x, y);
        public static float sign(float x) => x > 0 ? 1f : x < 0 ? -1f : 0f;
        public static float dot(float3 a, float3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float3 cross(float3 a, float3 b) => new float3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float length(float3 v) => sqrt(dot(v, v));
        public static float distance(float3 a, float3 b) => length(a - b);
        public static float3 normalize(float3 v) => v / length(v);
    }
}

namespace Unity.Burst.Intrinsics
{
    /// <summary>No x86 instruction set is reported, so code takes its portable path.</summary>
    public static class X86
    {
        public static class Sse { public static bool IsSseSupported => false; }
        public static class Sse2 { public static bool IsSse2Supported => false; }
        public static class Avx { public static bool IsAvxSupported => false; }
    }
}
