/*
 * Drives the stacking game through scripted input and checks what happens when the moving block is
 * dropped. Each test loads the scene, starts play, waits for the block's x to pass a threshold,
 * then presses and releases to drop it. The tests then check the stacked cube's position and
 * width, the cut-off waste, the score, the UI and the saved preferences.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StackTests : GameTest
{
    Transform player => Find("Player").transform;
    Transform cubes => Find("Cubes").transform;

    void Play()
    {
        Load("MainScene");
        Run("click PlayButton", "wait 0.1");
    }

    void DropAt(float x)
    {
        // The frame wait ends on the first frame at or past x, so the real drop point can
        // overshoot x a little.
        Frames.Until(() => player.position.x >= x);
        Run("press", "release");
    }

    [Fact]
    public void DropKeepsTheOverlapAndCutsTheOverhang()
    {
        Play();
        DropAt(-1f);
        Transform cube = cubes.GetChild(0);
        // The kept piece is centred halfway between the base at x 0 and the dropped block, so
        // doubling its x gives the block's offset. For example, a cube at -0.5 gives an offset of
        // 1, so the expected width is 3 - 1 = 2.
        float offset = cube.position.x * 2;
        Assert.Equal(3 - Mathf.Abs(offset), cube.lossyScale.x, 3);
        Assert.Equal(1, Find("Waste").transform.childCount);
        Assert.Equal(1, ScoreManager.Instance.score);
        Assert.Equal(1, ScoreManager.Instance.stepNumber);
        Assert.Equal(2, player.position.y, 3);
        Assert.Equal(cube.lossyScale.x, player.localScale.x, 3);
        Assert.Equal("1", TextOf("ScoreText"));
        // The cut-off piece must be gone from the waste within 2.5 seconds.
        Run("wait 2.5");
        Assert.Equal(0, Find("Waste").transform.childCount);
    }

    [Fact]
    public void NearExactDropSnapsOntoTheTop()
    {
        Play();
        DropAt(-0.05f);
        Transform cube = cubes.GetChild(0);
        Assert.Equal(0, cube.position.x, 4);
        Assert.Equal(3, cube.lossyScale.x, 4);
        Assert.Equal(0, Find("Waste").transform.childCount);
        Assert.True(Shown("PerfectSprite(Clone)"));
    }

    [Fact]
    public void MissEndsTheGame()
    {
        Play();
        // Pressing right after play starts, without waiting for a position, is expected to miss.
        Run("press", "release");
        Assert.Equal(GameStatusManager.GameState.GAMEOVER, GameStatusManager.Instance.gameState);
        Assert.Equal(0, cubes.childCount);
        Run("wait 2");
        Assert.True(Shown("GameOverUI"));
        Assert.Equal(1, Count("showInsertStatic"));
        Assert.Equal(1, PlayerPrefs.GetInt("GAMENUMBER"));
    }

    [Fact]
    public void ReturnStepUndoesTheLastDrop()
    {
        Play();
        DropAt(-1f);
        // The step count is read before undoing so the test can check that undoing uses up exactly
        // one step.
        int steps = ScoreManager.Instance.GetReturnStep();
        float size = cubes.GetChild(0).lossyScale.x;
        Run("click ReturnStepBtn");
        Assert.Equal(0, cubes.childCount);
        Assert.Equal(0, ScoreManager.Instance.score);
        Assert.Equal(1, player.position.y, 3);
        Assert.Equal(size, player.localScale.x, 3);
        Assert.Equal(steps - 1, PlayerPrefs.GetInt("RETURNSTEP"));
    }
}
