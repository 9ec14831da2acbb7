/*
 * Loads the all fours table with Layout and then reads the same resource byte by byte, checking
 * each coordinate and its lock lists against the raw values.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LayoutTests
{
    /// <summary>
    /// Reads a big-endian 16-bit value, high byte first, and sign-extends it through the short
    /// cast; bytes 0xFF 0x00 give -256.
    /// </summary>
    static int Short(BinaryReader r) { byte hi = r.ReadByte(); return (short)(hi << 8 | r.ReadByte()); }

    [Fact]
    public void AllFoursLoadsEveryCoordAndLockListOfTheFile()
    {
        Layout layout = new Layout("AllTables/all fours");
        layout.load();

        BinaryReader r = new BinaryReader(new MemoryStream(((TextAsset)Resources.Load("AllTables/all fours")).bytes));
        // Skips a block whose length is given by a 16-bit prefix. The next line skips a block
        // whose 32-bit length is built from two such values, high half first.
        r.ReadBytes(Short(r));
        r.ReadBytes((Short(r) << 16) | Short(r));
        int count = r.ReadByte();
        Assert.Equal(144, count);
        Assert.Equal(count, layout.coords.Length);
        for (int i = 0; i < count; i++)
        {
            int xfu = Short(r), zmu = Short(r), per = Short(r);
            Layout.Coord c = layout.coords[i];
            // For example, xfu 40 with per 0 gives 40 / 40 * 2.1 - 15 = -12.9. A higher per shifts
            // x right and z down by 6 units each and lowers y by 1.1.
            Assert.Equal((xfu + per * 6) / 40.0f * 2.1f - 15.0f, c.x, 4);
            Assert.Equal(-per * 1.1f, c.y, 4);
            Assert.Equal((zmu - per * 6) / 50.0f * 3.1f - 20.0f, c.z, 4);
            // Each coordinate holds five lock lists. Each list is a count byte followed by that
            // many tile index bytes.
            for (int l = 0; l < 5; l++)
            {
                int n = r.ReadByte();
                Assert.Equal(n, c.locks[l].count);
                for (int j = 0; j < n; j++) Assert.Equal(r.ReadByte(), c.locks[l].tiles[j]);
            }
        }
    }
}
