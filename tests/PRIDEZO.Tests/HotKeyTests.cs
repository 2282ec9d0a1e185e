/*
 * Checks that a modifier-and-key combination can be held by only one registration per window, and
 * that unregistering an id a second time fails.
 */
using System;
using System.Windows.Forms;
using PRIDEZO.Common;
using Xunit;

namespace PRIDEZO.Tests
{
    public class HotKeyTests
    {
        [Fact]
        public void ACombinationIsHeldByOneRegistration()
        {
            var window = new IntPtr(42);
            var mods = HotKey.KeyModifiers.Ctrl | HotKey.KeyModifiers.Alt;
            Assert.True(HotKey.RegisterHotKey(window, 1, mods, Keys.F12));
            Assert.False(HotKey.RegisterHotKey(window, 2, mods, Keys.F12));
            Assert.True(HotKey.UnregisterHotKey(window, 1));
            Assert.False(HotKey.UnregisterHotKey(window, 1));
        }
    }
}
