/*
 * Checks the song data that LoadMusicInfo parses when the music hall loads. It covers the first
 * song's blank and jump entries, its one-based running indexes and its time, and for all 15 songs
 * that the stored block count matches the parsed list.
 */
using System.Linq;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void LevelsParseIntoBlocksLongJumpsAndBlanks()
    {
        Load("HallScene_MusicBall");
        var song = LoadMusicInfo.MusicDataListList[0];
        Assert.All(song.Take(6), e => Assert.Equal((1, 1), (e.is_blank, e.distance)));
        // The seventh entry is a blank spanning a distance of 3.
        Assert.Equal((1, 3), (song[6].is_blank, song[6].distance));
        Assert.All(song.Skip(7).Take(2), e => Assert.Equal((0, 1), (e.is_blank, e.distance)));
        Assert.Equal((1, 1), (song[9].is_blank, song[9].distance));
        Assert.Equal(Enumerable.Range(1, song.Count), song.Select(e => e.index));
        Assert.Equal(12, LoadMusicInfo.Music_Time[0]);
        for (int i = 0; i < 15; i++) Assert.Equal(LoadMusicInfo.Music_Block_Count[i], LoadMusicInfo.MusicDataListList[i].Count);
    }
}
