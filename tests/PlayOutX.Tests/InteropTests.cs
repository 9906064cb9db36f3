/*
 * Tests the interop wrappers of the PlayOut and ArchiveOCX ActiveX controls without creating the
 * controls. AxPlayOutEventMulticaster turns COM event calls into the AxPlayOut wrapper's .NET
 * events and copies by-ref arguments back. The COM event providers, found through
 * ComEventInterfaceAttribute, are built over a fake connection point that records the IID
 * requested and the sinks advised. Adding a handler advises a sink, removing one unadvises it, and
 * Dispose unadvises whatever is left.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AxPlayOutX;
using Xunit;

#pragma warning disable 618 // UCOMIConnectionPoint is what the providers use.
public class InteropTests
{
    /// <summary>A connection point container with one connection point that keeps the advised sinks.</summary>
    class FakeConnectionPoint : UCOMIConnectionPointContainer, UCOMIConnectionPoint
    {
        /// <summary>
        /// Advised sinks keyed by the cookie handed out for them, so Unadvise and Dispose show up
        /// as removals.
        /// </summary>
        public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
        public Guid Asked;
        /// <summary>
        /// Cookies start at 1 and only increase, so no two sinks share one.
        /// </summary>
        int next = 1;

        /// <summary>
        /// Records the IID asked for so a test can check which event interface the provider
        /// connects to.
        /// </summary>
        public void FindConnectionPoint(ref Guid riid, out UCOMIConnectionPoint ppCP) { Asked = riid; ppCP = this; }
        public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = next++; Sinks.Add(pdwCookie, pUnkSink); }
        public void Unadvise(int dwCookie) { Sinks.Remove(dwCookie); }
        public void EnumConnectionPoints(out UCOMIEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
        public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
        public void GetConnectionPointContainer(out UCOMIConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
        public void EnumConnections(out UCOMIEnumConnections ppEnum) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Creates the event provider class that the event interface's ComEventInterfaceAttribute
    /// names, calling its non-public constructor that takes the connection point container.
    /// </summary>
    static object Provider(Type eventInterface, object container)
    {
        var attribute = (ComEventInterfaceAttribute)eventInterface.GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
        return Activator.CreateInstance(attribute.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { container }, null);
    }

    [Fact]
    public void TheMulticasterRaisesTheControlsEventsAndCopiesTheKeyBack()
    {
        // The wrapper is never sited, so no ActiveX instance exists; events still flow through the
        // multicaster, while calling a method such as ClearList throws
        // InvalidActiveXStateException.
        var control = new AxPlayOut();
        IPlayOutEvents_PlayEvent played = null;
        string sent = null;
        control.Play += (s, e) => played = e;
        control.OnSendToStudio += (s, e) => sent = e.aplFile;
        // This handler overwrites the key, which the multicaster must copy back into the caller's
        // ref argument: 27 goes in and 13 comes out.
        control.OnKeyPress += (s, e) => e.key = 13;

        var events = new AxPlayOutEventMulticaster(control);
        events.Play("news.wav", 4);
        events.OnSendToStudio("studio.apl");
        short key = 27;
        events.OnKeyPress(ref key);

        Assert.Equal("news.wav", played.vt_FIleName);
        Assert.Equal(4, played.index);
        Assert.Equal("studio.apl", sent);
        Assert.Equal(13, key);
        Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.ClearList());
    }

    [Fact]
    public void PlayOutProviderAdvisesOneSinkAHandlerAndDisposeUnadvisesThemAll()
    {
        var point = new FakeConnectionPoint();
        // The provider advises nothing until the first handler is added.
        var provider = (PlayOutX.IPlayOutEvents_Event)Provider(typeof(PlayOutX.IPlayOutEvents_Event), point);
        string played = null;
        provider.Play += (f, i) => played = f + i;
        PlayOutX.IPlayOutEvents_OnClickEventHandler clicked = () => { };
        provider.OnClick += clicked;
        // The IID requested must be the PlayOut events interface.
        Assert.Equal(new Guid("4BEDBDF7-2030-4C47-B596-AC39E8DAA122"), point.Asked);
        // One handler each for Play and OnClick gives two advised sinks.
        Assert.Equal(2, point.Sinks.Count);
        provider.OnClick -= clicked;
        // Removing the OnClick handler unadvises only its sink, leaving Play's.
        Assert.Equal(1, point.Sinks.Count);

        foreach (PlayOutX.IPlayOutEvents sink in point.Sinks.Values)
            sink.Play("a.wav", 1);
        // Calling Play on the remaining sink reaches the handler, which joins "a.wav" and 1.
        Assert.Equal("a.wav1", played);

        ((IDisposable)provider).Dispose();
        Assert.Empty(point.Sinks);
    }

    [Fact]
    public void ArchiveProviderLetsAHandlerChangeTheFileNameAndDisposeUnadvises()
    {
        var point = new FakeConnectionPoint();
        var events = (ArchiveOCX.IArchiveOCXEvents_Event)Provider(typeof(ArchiveOCX.IArchiveOCXEvents_Event), point);
        // The handler takes the file name by ref and upper-cases it in place.
        ArchiveOCX.IArchiveOCXEvents_ItemInsertEventHandler upper = delegate (ref string name) { name = name.ToUpper(); };
        // Removing a handler before any was added leaves the provider as it was.
        events.ItemInsert -= upper;
        events.ItemInsert += upper;
        Assert.Equal(new Guid("406A27EC-4C5E-446B-9BC4-CF521DBAED73"), point.Asked);

        string file = "song.wav";
        foreach (ArchiveOCX.IArchiveOCXEvents sink in point.Sinks.Values)
            sink.ItemInsert(ref file);
        // The change made by the handler comes back through the sink's ref argument.
        Assert.Equal("SONG.WAV", file);

        ((IDisposable)events).Dispose();
        Assert.Empty(point.Sinks);
    }
}
