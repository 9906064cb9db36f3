/*
 * Tests two presenter parts without a window: the observable dictionary's change events and its
 * serialization, and the path cell editor's choice of which keys it keeps.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Witness.WitnessPresenter;
using Xunit;

public class PartsTests
{
    [Fact]
    public void TheObservableDictionaryTellsEachChangeAndIsSavedWithoutItsListeners()
    {
        var dictionary = new ObservableDictionary<long, int>();
        var changes = new List<string>();
        dictionary.Changed += (s, e) => changes.Add(e.ChangeType + " " + e.Key + " " + e.Value);
        // Setting a new key reports ItemAdded; setting it again reports ItemValueReplaced.
        dictionary[1] = 10;
        dictionary[1] = 11;
        dictionary.Add(2, 20);
        Assert.True(dictionary.Remove(2));
        // Removing a missing key returns false and raises no event.
        Assert.False(dictionary.Remove(3));
        var stream = new MemoryStream();
        // Serialized with a handler attached to Changed. The later round trip shows the handler
        // doesn't have to be written with the data.
        new BinaryFormatter().Serialize(stream, dictionary);
        dictionary.Clear();
        // Clear is reported with the default key and value, 0 and 0.
        Assert.Equal(new[] { "ItemAdded 1 10", "ItemValueReplaced 1 11", "ItemAdded 2 20", "ItemRemoved 2 20", "Cleared 0 0" }, changes);
        stream.Position = 0;
        Assert.Equal(11, ((ObservableDictionary<long, int>)new BinaryFormatter().Deserialize(stream))[1]);
    }

    [Fact]
    public void ThePathEditorKeepsTheKeysThatMoveWithinItsOwnText()
    {
        // As the grid's cell hands the editor over (Mono's text box cell puts its own editor in its place).
        var grid = new DataGridView();
        var editor = new DataGridViewPathCellEditor { EditingControlDataGridView = grid };
        var text = Ui.Find<TextBox>(editor, "txtPath");
        text.Text = "a\r\nb";
        text.SelectionStart = text.Text.Length;
        // The caret at the end of two-line text can still move up, so the editor keeps Up.
        Assert.True(editor.EditingControlWantsInputKey(Keys.Up, true));
        text.RightToLeft = RightToLeft.Yes;
        // In right-to-left text with the caret at the end, Right moves back into the text, so the
        // editor keeps it.
        Assert.True(editor.EditingControlWantsInputKey(Keys.Right, true));
        text.SelectionStart = 0;
        // At the start of the text Right can't move further, so the key is left to the grid.
        Assert.False(editor.EditingControlWantsInputKey(Keys.Right, true));
    }
}
