/*
 * These tests drive the game through Host commands such as "play", "tap", "wait" and "pause", then
 * check the run by reading the singletons Hero.obj, Game.obj, Scenario.obj and SoundsManager.obj.
 * Each test begins with Host.Start and moves time on either by polling with Host.Until or by
 * issuing "wait". Assertions cover score, tile numbers, Rigidbody2D body types, positions and
 * which AudioSources are playing, together with fields such as "score=", "coins=" and "state=" in
 * the status text that Host.Do returns.
 */
using UnityEngine;
using Xunit;

public class RunTests {
    /// <summary>
    /// These getters read the singleton on every access, so after each Host.Start they return the
    /// current Hero and SoundsManager rather than one captured before.
    /// </summary>
    static Hero hero { get { return Hero.obj; } }
    static SoundsManager sounds { get { return SoundsManager.obj; } }

    [Fact]
    public void RunScoresStepsLaysNewLinesSpeedsUpAndDropsTilesBehind() {
        Host.Start();
        Host.Do("play");
        Tile falling = null;
        // The assignment inside the lambda keeps the first Tile whose body has turned Dynamic,
        // which is a tile that has begun to fall.
        Host.Until(() => (falling = System.Array.Find(Object.FindObjectsOfType<Tile>(), t => t.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)) != null);
        int line = falling.number;
        Assert.True(line < hero.stepTile);
        // Gone into the pool, then reused, resting, for a new line ahead.
        Host.Until(() => falling.number != line);
        // The same Tile object now has a number ahead of the hero and is Kinematic again, which
        // shows it was reused rather than destroyed.
        Assert.True(falling.number > hero.stepTile);
        Assert.Equal(RigidbodyType2D.Kinematic, falling.GetComponent<Rigidbody2D>().bodyType);
        string status = Host.Do("wait 0.1");

        Assert.True(Game.obj.score >= 4);
        // The trailing space makes the match exact, so a score of 4 cannot pass against "score=40
        // ".
        Assert.Contains("score=" + Game.obj.score + " ", status);
        Assert.True(hero.speed > 4);
        Tile[] tiles = Object.FindObjectsOfType<Tile>();
        // Tile 0 is gone, while a tile numbered firstLines exists, so lines were laid past the
        // initial ones.
        Assert.DoesNotContain(tiles, t => t.number == 0);
        Assert.Contains(tiles, t => t.number == Scenario.obj.firstLines);
    }

    [Fact]
    public void TapTurnsAtTheCornerOntoTheNextRowAndPunchesAnEnemyForACoin() {
        Host.Start();
        Host.Do("play");
        Host.Until(() => Scenario.obj.isCorner);
        int corner = hero.stepTile;
        // At two frames a physics step, the tap's frame runs one and the next runs none: the press waits for the third.
        Time.deltaTime = 0.01f;
        Host.Do("wait 0.01");
        Host.Do("tap");
        Host.Do("wait 0.01");
        // This restores the longer frame for the rest of the test, after the tap was placed inside
        // a physics step.
        Time.deltaTime = 0.02f;
        Assert.True(hero.runningInverse);
        Assert.True(sounds.CornerChange.isPlaying);
        Host.Until(() => hero.isGrounded && hero.stepTile > corner);
        Host.Do("wait 0.1");
        // After the turn the hero must stand on the next row, at y -1 to two decimal places.
        Assert.Equal(-1f, hero.transform.position.y, 2);

        // With an enemy ahead the tap punches: no jump, no turn.
        Host.Until(() => hero.enemyAhead);
        // The punch's coin already shows in the status returned by the tap itself.
        Assert.Contains("coins=1 ", Host.Do("tap"));
        Host.Do("wait 0.1");
        Assert.False(hero.enemyAhead);
        Assert.True(hero.isAlive && hero.runningInverse);
        Assert.True(sounds.HitEnemy.isPlaying);
        Assert.False(sounds.Jump.isPlaying);
    }

    [Fact]
    public void WithoutATapAtTheCornerTheHeroFalls() {
        Host.Start();
        Host.Do("play");
        Host.Until(() => Game.obj.isGameEnded);
        // With no turn the last counted step is one short of the first segment's length, and by
        // then the hero has dropped below y -4.
        Assert.Equal(Scenario.obj.firstSegmentLength - 1, hero.stepTile);
        Assert.True(hero.transform.position.y < -4);
    }

    [Fact]
    public void PauseFreezesTheHeroAndShowsBackPauseUntilResumed() {
        Host.Start();
        Host.Do("play");
        Host.Do("wait 0.3");
        Host.Do("pause");
        Vector3 at = hero.transform.position;

        // The whole second of waiting passes in the paused state, so x must not change.
        Assert.Contains("state=paused", Host.Do("wait 1"));
        Assert.Equal(at.x, hero.transform.position.x);
        Assert.NotNull(GameObject.Find("BackPause"));
        Host.Do("pause");
        Host.Do("wait 0.2");
        Assert.True(hero.transform.position.x > at.x);
        Assert.Null(GameObject.Find("BackPause"));
    }

    [Fact]
    public void OnlyNewStepsOfAStartedRunScore() {
        Host.Start();
        // Waiting before "play" must leave the score at 0.
        Host.Do("wait 0.5");
        Assert.Equal(0, Game.obj.score);
        Host.Do("play");
        Host.Do("wait 0.5");
        int score = Game.obj.score;
        // Passing the current step again, or the one before it, must not add to the score.
        Game.obj.checkIds(hero.stepTile);
        Game.obj.checkIds(hero.stepTile - 1);
        Assert.Equal(score, Game.obj.score);
    }

    [Fact]
    public void TapsAreIgnoredWhileIdlePausedOrDead() {
        Host.Start();
        // The three taps come before play, while paused, and after the hero is damaged; none of
        // them may start the Jump sound.
        Host.Do("tap");
        Host.Do("play");
        Host.Do("pause");
        Host.Do("tap");
        Host.Do("pause");
        hero.damage(false, false);
        Host.Do("tap");
        Assert.False(sounds.Jump.isPlaying);
    }

    [Fact]
    public void SfxOffKeepsEverySoundSilent() {
        // SFX=1 starts the game with sound effects off, which matches the settings tests where 1
        // is the Gray, off state.
        Host.Start("SFX=1 FIRST_INSTALL=0");
        Host.Do("play");
        Host.Do("tap");
        Host.Do("wait 0.5");
        hero.damage(false, false);
        sounds.ClickSound();
        Host.Do("wait 0.1");
        // Jumping, getting hit, running steps and a UI click all happened above, yet none of these
        // four sources may be playing.
        foreach (AudioSource sound in new[] { sounds.Jump, sounds.GetHit, sounds.Steps, sounds.Click }) {
            Assert.False(sound.isPlaying);
        }
    }
}
