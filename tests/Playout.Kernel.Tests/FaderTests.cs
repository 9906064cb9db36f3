/*
 * Tests the kernel's fader handling on the shared BroadcastKernel. The kernel's own
 * SoundDeskAdapter, read from Player's static field, is fed pin changes so the first fader plays
 * and stops as its items' stop actions say. A standalone adapter shows that a pin change counts
 * only after it holds for the debounce interval, waits during a critical section, and raises
 * nothing while faders are disabled. ChangeOver's statics are prepared by reflection and fed
 * frames to check its status properties.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using DaldaRa;
using Playout.CommonComponents;
using Playout.Kernel;
using Xunit;
using KernelPlayer = Playout.Kernel.Player;

[Collection("Kernel")]
public class FaderTests
{
    /// <summary>
    /// Static is included because faderAdapter and ChangeOver's fields and handlers are static.
    /// </summary>
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
    readonly BroadcastKernel kernel;

    public FaderTests(BroadcastKernel kernel)
    {
        this.kernel = kernel;
    }

    static SoundDeskAdapter Adapter
    {
        // The kernel's own adapter, so pin changes on it reach the players.
        get { return (SoundDeskAdapter)typeof(KernelPlayer).GetField("faderAdapter", Hidden).GetValue(null); }
    }

    /// <summary>
    /// Moves the CD pin, waits until the adapter reports the new state, then pauses briefly before
    /// the next step.
    /// </summary>
    static void Fader(bool open)
    {
        Adapter.OnPinChanged(FaderOnPin.CD, open);
        Assert.True(Audio.WaitFor(() => Adapter.IsFaderOpen(FaderOnPin.CD) == open));
        Thread.Sleep(100);
    }

    [Fact]
    public void AFaderPlaysItsItemAndClosingDoesWhatTheItemSays()
    {
        string apl = Apl.Write(Path.Combine(kernel.Folder, "faders.apl"), new UTF8Encoding(false), new[] { kernel.A, kernel.B, kernel.C });
        // Gives item 1 of the first fader stop action 1, which the kernel reads as JumpToNext.
        File.WriteAllText(apl, File.ReadAllText(apl).Replace("[Fader1_1]\r\ngtId=1\r\ngtPrg=7\r\ngtFilePath=" + kernel.B + "\r\ngtSrcFile=" + kernel.B + "\r\ngtMarkIn=0\r\ngtMarkOut=0\r\ngtStopAction=0",
            "[Fader1_1]\r\ngtId=1\r\ngtPrg=7\r\ngtFilePath=" + kernel.B + "\r\ngtSrcFile=" + kernel.B + "\r\ngtMarkIn=0\r\ngtMarkOut=0\r\ngtStopAction=1"));
        Assert.True(KernelPlayer.LoadApl(apl));
        KernelPlayer fader = KernelPlayer.Players[0];
        Assert.Equal(FaderCloseBehavior.JumpToNext, fader.GetPlayItems()[1].PlaybackInfo.FaderCloseBehavior);
        // A 30 ms debounce lets each pin change count quickly.
        Adapter.DebounceTimeInterval = 30;

        Fader(true);
        Assert.True(Audio.WaitFor(() => fader.IsPlaying));
        Fader(false);
        Assert.True(Audio.WaitFor(() => !fader.IsPlaying));
        // Item 0 keeps stop action 0, so closing the fader stops it on the same item.
        Assert.Equal(0, fader.CurrentItem.Index);

        SyncKernel.Kernel.SetIndexAsCurrent(0, 1);
        Assert.True(Audio.WaitFor(() => fader.CurrentItem.Index == 1));
        Fader(true);
        Assert.True(Audio.WaitFor(() => fader.IsPlaying));
        Fader(false);
        // Closing on item 1, whose stop action is JumpToNext, stops playback and moves the current
        // item to 2.
        Assert.True(Audio.WaitFor(() => fader.CurrentItem.Index == 2 && !fader.IsPlaying));
    }

    [Fact]
    public void AFaderChangeCountsOnlyWhenItHoldsAndNotWhileDisabledOrInACriticalSection()
    {
        // A standalone adapter on the DSR pin with no players and a 100 ms debounce.
        var adapter = new SoundDeskAdapter(new[] { FaderOnPin.DSR }, new DaldaRa.Player[0]) { DebounceTimeInterval = 100 };
        int opened = 0, closed = 0;
        adapter.FaderOpened += delegate { opened++; };
        adapter.FaderClosed += delegate { closed++; };

        // Opened and closed again within the debounce interval, the pin never holds a state, so
        // neither event fires.
        adapter.OnPinChanged(FaderOnPin.DSR, true);
        adapter.OnPinChanged(FaderOnPin.DSR, false);
        Thread.Sleep(300);
        Assert.Equal(0, opened + closed);

        adapter.OnPinChanged(FaderOnPin.DSR, true);
        Assert.True(Audio.WaitFor(() => opened == 1));
        Assert.True(adapter.IsFaderOpen(FaderOnPin.DSR));

        // During a critical section the close waits; EndCritical delivers it at once, so closed is
        // 1 without any waiting.
        adapter.BeginCritical();
        adapter.OnPinChanged(FaderOnPin.DSR, false);
        Thread.Sleep(300);
        Assert.Equal(0, closed);
        adapter.EndCritical();
        Assert.Equal(1, closed);

        // While disabled, the adapter still tracks the pin but raises no FaderOpened, so opened
        // stays 1.
        adapter.SetAllFadersDisabled();
        Assert.False(adapter.GetEnabled(FaderOnPin.DSR));
        adapter.OnPinChanged(FaderOnPin.DSR, true);
        Assert.True(Audio.WaitFor(() => adapter.IsFaderOpen(FaderOnPin.DSR)));
        Assert.Equal(1, opened);
    }

    [Fact]
    public void TheChangeoverStatusTellsWhetherThePartnerIsThereAndWhoHasTheOutput()
    {
        Type changeOver = typeof(ChangeOver);
        // The response frame, the Master role and the health flag are set directly because the
        // frame handler needs them in place.
        changeOver.GetField("responseFrame", Hidden).SetValue(null, changeOver.GetMethod("CreateResponseFrame", Hidden).Invoke(null, null));
        changeOver.GetField("systemType", Hidden).SetValue(null, SystemType.Master);
        // The health check that runs beside the link has found it sound.
        changeOver.GetField("isCorrupt", Hidden).SetValue(null, (bool?)false);
        MethodInfo received = changeOver.GetMethod("portMan_FrameRecieved", Hidden);
        ConstructorInfo frame = typeof(ZenvoLix.FrameRecievedEventArgs).GetConstructor(Hidden, null, new[] { typeof(byte[]) }, null);
        // Wraps ASCII text in a FrameRecievedEventArgs through its non-public constructor and
        // passes it to the static handler with a null sender.
        Action<string> receive = text => received.Invoke(null, new object[] { null, frame.Invoke(new object[] { Encoding.ASCII.GetBytes(text) }) });
        try
        {
            receive("13" + "0000");
            Assert.True(ChangeOver.RemoteSystemAvailable);
            Assert.False(ChangeOver.IsCorrupt);
            Assert.True(ChangeOver.IsOutputOnMe);
            receive("23" + "0000");
            Assert.False(ChangeOver.IsOutputOnMe);
            receive("20" + "0000");
            Assert.False(ChangeOver.RemoteSystemAvailable);
            Assert.True(ChangeOver.IsOutputOnMe);
        }
        finally
        {
            // This frame runs even when an assertion fails, so it is always the last one handled.
            receive("10" + "0000");
        }
    }
}
