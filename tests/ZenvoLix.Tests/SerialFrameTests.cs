/*
 * Tests SerialFrame, which joins fixed-length text fields into ASCII bytes, and its optimized
 * lock. It also tests PortManager passing received bytes to FrameRecieved, where FillResponseFrame
 * splits them into the fields of a given frame. Private members are reached through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Xunit;
using ZenvoLix;

public class SerialFrameTests
{
    /// <summary>
    /// Builds a frame from fields of the given lengths, keyed "f0", "f1" and so on.
    /// </summary>
    static SerialFrame Frame(params int[] lengths)
    {
        var frame = new SerialFrame();
        for (int i = 0; i < lengths.Length; i++)
            frame.Fields.Add(new SerialFrameField(lengths[i]), "f" + i);
        return frame;
    }

    [Fact]
    public void BuildsFrameBytesFromFieldsInOrder()
    {
        var frame = Frame(1, 4);
        frame.Fields["f0"].Value = "A";
        frame.Fields["f1"].IntegerValue = 31;
        // 31 in a four-character field is written as zero-padded hex, "001F", after the
        // one-character "A".
        Assert.Equal("A001F", frame.ToString());
        Assert.Equal(Encoding.ASCII.GetBytes("A001F"), frame.ToByteArray());
        byte[] framed = frame.ToFramedByteArray();
        // The framed array has one byte before and one after the five text bytes, and both are 0.
        Assert.Equal(7, framed.Length);
        Assert.Equal(0, framed[0]);
        Assert.Equal((byte)'A', framed[1]);
        Assert.Equal(0, framed[6]);
        // f1 starts after the one-character f0, at index 1.
        Assert.Equal(1, frame.Fields.GetFieldStartIndexInFrame("f1"));
        Assert.Equal(31, frame.Fields["f1"].IntegerValue);
    }

    [Fact]
    public void FieldRefusesValuesThatDoNotFit()
    {
        var field = new SerialFrameField(2);
        Assert.Throws<InvalidOperationException>(() => field.Value = "ABC");
        // 0x100 needs three hex digits, one more than the field holds.
        Assert.Throws<ArgumentException>(() => field.IntegerValue = 0x100);
        Assert.Throws<ArgumentException>(() => new SerialFrameField(0));
        var frame = Frame(1);
        // A second field with the key "f0" is refused.
        Assert.Throws<ArgumentException>(() => frame.Fields.Insert(0, new SerialFrameField(1), "f0"));
        Assert.Throws<KeyNotFoundException>(() => frame.Fields.GetFieldStartIndexInFrame("none"));
    }

    [Fact]
    public void OptimizedFrameIsLockedOutsideAnEdit()
    {
        var frame = Frame(2);
        frame.Fields[0].Value = "AB";
        frame.IsOptimized = true;
        // Once optimized, field values and the field list are locked. BeginEdit unlocks them until
        // EndEdit.
        Assert.Throws<InvalidOperationException>(() => frame.Fields[0].Value = "CD");
        Assert.Throws<InvalidOperationException>(() => frame.Fields.Add(new SerialFrameField(1), "x"));
        frame.BeginEdit();
        frame.Fields[0].Value = "CD";
        frame.EndEdit();
        Assert.Equal("CD", frame.ToString());
    }

    [Fact]
    public void PortManagerHandsAReceivedFrameToTheEventAndFillsAFrame()
    {
        var manager = new PortManager();
        FrameRecievedEventArgs received = null;
        manager.FrameRecieved += (s, e) => received = e;
        // OnBufferRecieved is private and is called directly to feed in the received bytes.
        typeof(PortManager).GetMethod("OnBufferRecieved", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(manager, new object[] { Encoding.ASCII.GetBytes("K0A1B") });
        Assert.Equal("K0A1B", received.FrameString);

        var frame = Frame(1, 2, 2);
        // Lengths 1, 2, 2 split "K0A1B" into "K", "0A" (read as 10) and "1B", and the status is
        // Ok.
        received.FillResponseFrame(ref frame);
        Assert.True(frame.IsRecievedFrame);
        Assert.Equal("K", frame.Fields[0].Value);
        Assert.Equal(0x0A, frame.Fields[1].IntegerValue);
        Assert.Equal("1B", frame.Fields[2].Value);
        Assert.Equal(ResponseStatus.Ok, frame.RecievedFrameStatus);

        // Fields of 2 and 4 need six characters but only five arrived, so no field is filled and
        // the status is Error.
        var tooShort = Frame(2, 4);
        received.FillResponseFrame(ref tooShort);
        Assert.Null(tooShort.Fields[0].Value);
        Assert.Equal(ResponseStatus.Error, tooShort.RecievedFrameStatus);
    }
}
