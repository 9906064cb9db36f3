/*
 * Tests the kernel's user settings: the default Admin, saving and reloading users with their
 * bumpers, logging in and out through SyncKernel, and merging two copies of one user field by
 * field. ForgetLoadedSettings clears the cached settings, so the next read of
 * Settings.CurrentSetting comes from what ApplyNewSettings saved rather than from memory. The
 * merge test creates users a few milliseconds apart because each field keeps the time it was set,
 * and the merge keeps the later one.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using Playout.Kernel;
using Xunit;

[Collection("Kernel")]
public class UsersTests
{
    static void ForgetLoadedSettings()
    {
        // Clears the private static cache behind CurrentSetting so that the next access loads the
        // settings again.
        typeof(Settings).GetField("currentSetting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void SettingsStartWithTheDefaultAdminAndComeBackFromTheirFileWithUsersAndBumpers()
    {
        User admin = Settings.CurrentSetting.Users.Find(u => u.UserName == "Admin");
        Assert.Equal("admin", admin.Password);
        Assert.Equal(UserType.Admin, admin.Permission);

        var presenter = new User { UserName = "presenter", Name = "Sara", Password = "pw", Permission = UserType.User };
        presenter.Bumpers.Add(new Bumper(new Bitmap(8, 8), "Jingle", "/media/jingle.wav"));
        // Edits a clone, so the live settings change only through ApplyNewSettings.
        Settings edited = (Settings)Settings.CurrentSetting.Clone();
        edited.Users.Add(presenter);
        edited.RemoteUrl = "127.0.0.2";
        SyncKernel.Kernel.ApplyNewSettings(edited);

        // From here the presenter can only be found if ApplyNewSettings saved it.
        ForgetLoadedSettings();
        User loaded = Settings.CurrentSetting.Users.Find(u => u.UserName == "presenter");
        Assert.Equal("Sara", loaded.Name);
        Assert.Equal("Jingle", loaded.Bumpers[0].Title);
        Assert.Equal("/media/jingle.wav", loaded.Bumpers[0].MediaPath);
    }

    [Fact]
    public void UsersLogInOutAndChangeThroughTheKernel()
    {
        int changes = 0, logins = 0;
        EventHandler changed = delegate { changes++; }, login = delegate { logins++; };
        SyncKernel.Kernel.CurrentUserChanged += changed;
        SyncKernel.Kernel.PerformLogin += login;
        try
        {
            User admin = Settings.CurrentSetting.Users.Find(u => u.UserName == "Admin");
            SyncKernel.Kernel.ChangeUser(admin);
            Assert.Equal("Admin", SyncKernel.Kernel.CurrentUser.UserName);
            Assert.Equal(1, changes);
            // Choosing the same user again raises no change event.
            SyncKernel.Kernel.ChangeUser(admin);
            Assert.Equal(1, changes);
            SyncKernel.Kernel.LogoutUser();
            Assert.Null(SyncKernel.Kernel.CurrentUser);
            Assert.Equal(2, changes);
            // The login event was raised once in this sequence, and only after LogoutUser, not
            // after ChangeUser.
            Assert.Equal(1, logins);
        }
        finally
        {
            SyncKernel.Kernel.CurrentUserChanged -= changed;
            SyncKernel.Kernel.PerformLogin -= login;
        }
    }

    [Fact]
    public void MergedSettingsKeepTheNewerValueOfEachUserField()
    {
        var older = new User { UserName = "u", Name = "old name", Password = "old" };
        // The 20 ms pauses give each user's fields distinct times for the merge to compare.
        Thread.Sleep(20);
        var newer = new User { UserName = "u", Name = "new name" };
        Thread.Sleep(20);
        var later = new User { UserName = "u", Name = "later name" };
        Thread.Sleep(20);
        User merged = older.MergeWith(newer);
        Assert.Equal("new name", merged.Name);
        // The merged name keeps its own time, so a name set after it but before the merge wins.
        Assert.Equal("later name", merged.MergeWith(later).Name);
        // The newer copy was made without a password, and its empty one is later than "old", so
        // the merge keeps "".
        Assert.Equal("", merged.Password);
        // Merging two different user names is refused.
        Assert.Throws<ArgumentException>(() => older.MergeWith(new User { UserName = "other" }));
    }
}
