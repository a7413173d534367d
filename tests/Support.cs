using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh host: empty scene, no prefs, time 0, no input.</summary>
public abstract class HostTest : IDisposable
{
    protected HostTest()
    {
        Host.Reset();
        Advertisement.Reset();
    }

    public virtual void Dispose()
    {
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>A new scene object with the given components; the first is returned.</summary>
    protected static T Make<T>(string name, params Type[] others) where T : Component
    {
        GameObject go = new GameObject(name);
        T main = go.AddComponent<T>();
        foreach (Type t in others) go.AddComponent(t);
        return main;
    }

    protected static void Click(Vector3 at)
    {
        Input.mousePosition = at;
        Input.SetMouseButton(0, true);
        Host.Step();
        Input.SetMouseButton(0, false);
        Host.Step();
    }
}
