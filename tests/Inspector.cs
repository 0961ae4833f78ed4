// Test helpers: set serialized fields as Unity's inspector would, and start each test from a
// fresh engine (tests share the engine's static state, so they run one at a time).
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Inspector
    {
        static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(type.Name, name);
        }

        public static T Set<T>(this T target, string field, object value)
        {
            Field(target.GetType(), field).SetValue(target, value);
            return target;
        }

        public static object Get(this object target, string field) => Field(target.GetType(), field).GetValue(target);

        public static T Asset<T>(string name) where T : ScriptableObject
        {
            var so = ScriptableObject.CreateInstance<T>();
            so.name = name;
            return so;
        }
    }

    public abstract class EngineTest : IDisposable
    {
        protected EngineTest() => Engine.Reset();
        public virtual void Dispose() => Engine.Reset();
    }

    /// <summary>A test whose BinaryPrefs store is a file of its own, deleted at the end.</summary>
    public abstract class SavedGameTest : EngineTest
    {
        protected readonly string save = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "binaryprefs-" + Guid.NewGuid().ToString("N") + ".txt");

        protected SavedGameTest() => TalraTia.Tech.BinaryPrefs.FilePath = save;

        public override void Dispose()
        {
            base.Dispose();
            System.IO.File.Delete(save);
        }
    }
}
