/*
 * Each test either starts a new game or writes a save (sometimes with a ground group) before
 * Continue. It then sends stick, button, focus and wait commands and checks the car's data,
 * transform, part animators, sounds and HUD text. Saved files are polled with Eventually because
 * saving runs off the test thread. The positions in the asserts fit a new game starting at x 20
 * with the car resting at y 0.4, moving five units per second to the right. Ground cells span x 0
 * to 39 and y -1 to -50.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// What the car does: load and save, drive, fly, dig, ore, fuel, falls, death, HUD, map and parts.
public class PlayTests : Play
{
    /// <summary>
    /// The part's visual is the slot's first child, and its Animator is what the tests read to see
    /// whether the part is playing.
    /// </summary>
    static Animator PartAnimator(GameObject slot) => slot.transform.GetChild(0).GetComponent<Animator>();
    /// <summary>
    /// Null means the cell has been dug away or lies outside the built ground.
    /// </summary>
    static TileItem Tile(int x, int y) => (TileItem)MapManger.Instance.tilemap.GetTile(new Vector3Int(x, y));

    /// <summary>
    /// The car drives 0.4 s at five units per second, so it goes from x 20 to x 22, which is the
    /// position the save must hold.
    /// </summary>
    [Fact]
    public void Focus_lost_saves_the_player_and_Continue_puts_it_back()
    {
        NewGame();
        Do("stick 1 0", "wait 0.4", "stick 0 0", "wait 0.2");
        Data.coin = 321;
        Data.ores.Add(new PlayerOreData { id = 2, num = 3 });
        Do("focus off");
        Eventually(() => Saved<PlayerData>("Player_data")?.coin == 321);
        Assert.Equal("(22.0, 0.4, 0.0)", Saved<PlayerData>("Player_data").space);

        // Continue with no argument reloads the file that the focus-off save wrote.
        Continue();
        Assert.Equal(22f, At.x, 2);
        Assert.Contains("Coin: 321", Screen);
        Assert.Contains("Ore: 3/20", Screen);
        Assert.Contains("Life: 240", Screen);
    }

    /// <summary>
    /// One second of full stick takes x from 20 to 25, and a negative x scale means the car faces
    /// left.
    /// </summary>
    [Fact]
    public void Stick_drives_at_speed_plus_parts_turns_and_stays_on_the_ground()
    {
        NewGame();
        Do("stick 1 0", "wait 1");
        Assert.Equal(25f, At.x, 2);
        Assert.Equal(1, Car.transform.localScale.x);
        // Six seconds to the left would cover 30 units, yet x ends between 0.4 and 0.52, so the
        // car stops near the left end of the ground.
        Do("stick -1 0", "wait 6");
        Assert.Equal(-1, Car.transform.localScale.x);
        Assert.InRange(At.x, 0.4f, 0.52f);
    }

    /// <summary>
    /// The sprite captured before moving is the still frame, and it must return once the car stops.
    /// </summary>
    [Fact]
    public void Tail_and_foot_animate_only_while_moving()
    {
        NewGame();
        Animator tail = PartAnimator(Car.Tail), foot = PartAnimator(Car.Foot);
        Sprite still = tail.GetComponent<SpriteRenderer>().sprite;
        Assert.False(tail.enabled);
        Assert.Equal(0, foot.speed);
        Do("stick 1 0", "wait 0.2");
        Assert.True(tail.enabled);
        Assert.Equal(1, foot.speed);
        Assert.NotEqual(still, tail.GetComponent<SpriteRenderer>().sprite);
        Do("stick 0 0", "wait 0.1");
        Assert.False(tail.enabled);
        Assert.Equal(0, foot.speed);
        Assert.Equal(still, tail.GetComponent<SpriteRenderer>().sprite);
    }

    /// <summary>
    /// The car climbs to a ceiling between y 19 and 19.6 and, once the stick is released, falls
    /// back to the ground height of 0.4.
    /// </summary>
    [Fact]
    public void Stick_up_flies_with_the_fly_part_to_the_top_and_down_again()
    {
        NewGame();
        Do("stick 0 1", "wait 0.3");
        Assert.True(Car.Fly.activeSelf);
        Assert.True(AudioManager.Instance.flySource.isPlaying);
        Do("wait 2");
        Assert.InRange(At.y, 19f, 19.6f);
        Do("stick 0 0", "wait 0.1");
        Assert.False(Car.Fly.activeSelf);
        Do("wait 3");
        Assert.Equal(0.4f, At.y, 2);
    }

    /// <summary>
    /// A plain group 0 means the first cell dug holds no ore. The 0.1 s drive puts the car over
    /// column 20.
    /// </summary>
    [Fact]
    public void Dig_button_digs_down_cell_by_cell_from_the_ground_only()
    {
        Write(() => PlainGroup(0).SaveAsset("mapto0"));
        Continue(new PlayerData());
        Do("stick 1 0", "wait 0.1", "stick 0 -1", "press Dig", "wait 0.3");
        Assert.Null(Tile(20, -1));
        Assert.True(PartAnimator(Car.Head).enabled);
        Assert.True(AudioManager.Instance.atkOreSource.isPlaying);
        Do("wait 3");
        Assert.True(At.y < -2);
        Assert.True(Data.maxDeep < 0);
        Assert.Contains("Depth: -", Screen);
        Do("release Dig");
        Assert.False(Car.IsWork);
        Do("wait 0.5");
        Assert.False(PartAnimator(Car.Head).enabled);

        // With the stick up the car is off the ground, so pressing Dig must not start work.
        Do("stick 0 1", "wait 0.2", "press Dig");
        Assert.False(Car.IsWork);
    }

    /// <summary>
    /// Group 0 maps index i to cell (i % 40, -1 - i / 40), so index 20 is cell (20, -1), directly
    /// under a car saved at x 20.5, y 1.
    /// </summary>
    [Fact]
    public void Ore_goes_into_the_bag_until_it_is_full()
    {
        MapItemAssets group = PlainGroup(0);
        group.tileItems[20].oreId = 1;
        Write(() => group.SaveAsset("mapto0"));
        Continue(new PlayerData { space = "(20.5, 1.0, 0.0)" });
        Do("stick 0 -1", "press Dig", "wait 0.6");
        Assert.Contains("Ore: 1/20", Screen);

        // The bag already holds 20 of its 20 slots, so the dug ore is refused with a tip and the
        // count stays at 20.
        Continue(new PlayerData { space = "(20.5, 1.0, 0.0)", ores = { new PlayerOreData { id = 1, num = 20 } } });
        Do("stick 0 -1", "press Dig", "wait 0.6");
        Assert.Contains("Tip: 背包已满！", Screen);
        Assert.Contains("Ore: 20/20", Screen);
    }

    /// <summary>
    /// A 0.05 fuel tank runs dry within half a second of driving. The shortfall then costs 1 to 3
    /// points of the 240 life.
    /// </summary>
    [Fact]
    public void Fuel_burns_only_in_motion_and_overdrawn_fuel_hurts()
    {
        Continue(new PlayerData { oli = 0.05 });
        Assert.Equal(0.05, Data.oli, 5);
        Do("stick 1 0", "wait 0.5");
        Assert.Equal(0, Data.oli);
        Assert.InRange(Data.life, 237, 239);
    }

    /// <summary>
    /// y 19.4 is the flight ceiling, so the car falls 19 units to 0.4 and loses between 35 and 50
    /// life.
    /// </summary>
    [Fact]
    public void A_hard_landing_hurts_and_booms_a_short_drop_does_not()
    {
        NewGame();
        Assert.Equal(240, Data.life);
        Continue(new PlayerData { space = "(20.0, 19.4, 0.0)" });
        Do("wait 1.3");
        Assert.InRange(Data.life, 240 - 50, 240 - 35);
        Assert.True(Car.gameOverSpriteRenderer.enabled);
        Assert.True(AudioManager.Instance.boomSource.isPlaying);
        Do("wait 1");
        Assert.False(Car.gameOverSpriteRenderer.enabled);
        Assert.False(Car.gameOverPlane.activeSelf);

        // Steering sideways during the same fall leaves the damage in the same range.
        Continue(new PlayerData { space = "(20.0, 19.4, 0.0)" });
        Do("stick -1 0", "wait 1.3");
        Assert.InRange(Data.life, 240 - 50, 240 - 35);
    }

    /// <summary>
    /// With 1 life and no fuel, driving overdraws fuel and kills the car.
    /// </summary>
    [Fact]
    public void Death_booms_then_offers_revive_at_the_station()
    {
        var save = new PlayerData { life = 1, oli = 0, space = "(22.0, 1.0, 0.0)", ores = { new PlayerOreData { id = 1, num = 2 } } };
        Continue(save);
        Do("stick 1 0", "wait 0.3", "stick 0 0");
        Assert.Equal(0, Data.life);
        Assert.False(Car.Body.activeSelf);
        Assert.True(Car.gameOverAnimator.enabled);
        Assert.True(AudioManager.Instance.boomSource.isPlaying);
        Do("wait 1");
        Assert.False(Car.gameOverAnimator.enabled);
        // A plain revive moves the car to the station at (20, 1), empties the bag and leaves life
        // at 0.
        Do("tap Revive");
        Assert.Equal(20f, At.x, 1);
        Assert.Equal(1f, At.y, 1);
        Assert.Empty(Data.ores);
        Assert.Equal(0, Data.life);
        Assert.True(Car.Body.activeSelf);
        Assert.DoesNotContain("[Revive", Screen);

        Continue(save);
        // The ad revive refills life to 240 and fuel to 200 and keeps the ore.
        Do("stick 1 0", "wait 0.3", "stick 0 0", "wait 1", "tap ReviveAd");
        Assert.Equal(240, Data.life);
        Assert.Equal(200, Data.oli);
        Assert.Equal(2, Data.ores[0].num);
    }

    /// <summary>
    /// The HUD truncates: life 99.9 shows 99 and fuel 12.7 shows 12. The ore count sums all kinds,
    /// 4 + 5 = 9.
    /// </summary>
    [Fact]
    public void Hud_shows_depth_life_fuel_coins_and_ore()
    {
        NewGame();
        Data.life = 99.9;
        Data.oli = 12.7;
        Data.coin = 7;
        Data.goldCoin = 3;
        Data.ores.Add(new PlayerOreData { id = 1, num = 4 });
        Data.ores.Add(new PlayerOreData { id = 3, num = 5 });
        Do("wait 0.02");
        foreach (string line in new[] { "Depth: 1", "Life: 99", "Fuel: 12", "Coin: 7", "GoldCoin: 3", "Ore: 9/20" })
        {
            Assert.Contains(line, Screen);
        }
    }

    /// <summary>
    /// The ground is five groups of 400 cells. Each group is 40 columns by 10 rows, so group g
    /// covers rows -1 - 10g down to -10 - 10g.
    /// </summary>
    [Fact]
    public void Ground_is_built_and_saved_in_groups_and_dug_cells_stay_dug()
    {
        NewGame();
        Assert.NotNull(Tile(0, -1));
        Assert.NotNull(Tile(39, -50));
        Assert.Null(Tile(40, -1));
        Assert.Null(Tile(0, -51));
        Eventually(() => Enumerable.Range(0, 5).All(g => JsonUtil.instance.isFile("Maps_mapto" + g)));
        Do("stick 1 0", "wait 0.1", "stick 0 -1", "press Dig", "wait 0.8", "release Dig", "focus off");
        // A life of 0 at index 20 marks cell (20, -1) as dug in the saved group.
        Eventually(() => Saved<MapItemAssets>("Maps_mapto0").tileItems[20].life == 0);
        int[] ores = Saved<MapItemAssets>("Maps_mapto1").tileItems.Select(c => c.oreId).ToArray();

        Continue();
        Assert.Null(Tile(20, -1));
        Assert.NotNull(Tile(21, -1));
        // Group 1 index i maps to cell (i % 40, -11 - i / 40), so the reloaded ore layout must
        // match the saved one cell for cell.
        Assert.Equal(ores, Enumerable.Range(0, 400).Select(i => Tile(i % 40, -11 - i / 40).oreId));
    }

    [Fact]
    public void Stats_are_the_base_plus_the_five_equipped_parts()
    {
        // A bare PlayerData has a life max of 100. The parts of a new game raise it to 240.
        Assert.Equal(100, new PlayerData().GetLifeMax());
        NewGame();
        Assert.Equal(240, Data.GetLifeMax());
        Assert.Equal(200, Data.GetOliMax());
        Assert.Equal(10, Data.GetAtk());
        Assert.Equal(1, Data.GetRunSpeed());
        Assert.Equal(0.5, Data.GetFlyForce());
        Assert.Equal(1, Data.GetDef());
        Assert.Equal(20, Data.GetItemMax());
        Assert.Equal("Head 13(Clone)", Car.Head.transform.GetChild(0).name);
        Assert.Equal("Foot 9(Clone)", Car.Foot.transform.GetChild(0).name);
    }

    [Fact]
    public void Damage_is_ignored_once_dead_but_healing_applies()
    {
        NewGame();
        // Damage beyond the remaining life clamps life at 0.
        Car.SetLife(-300);
        Assert.Equal(0, Data.life);
        Do("wait 1");
        Assert.True(Car.gameOverPlane.activeSelf);
        // Once dead, further damage neither changes life nor replays the boom. A heal of 10
        // revives the count, so the next lethal hit booms again.
        Car.SetLife(-5);
        Assert.Equal(0, Data.life);
        Assert.False(Car.gameOverAnimator.enabled);
        Car.SetLife(10);
        Assert.Equal(10, Data.life);
        Car.SetLife(-10);
        Assert.True(Car.gameOverAnimator.enabled);
    }

    [Fact]
    public void Removed_ore_is_pooled_once_and_handed_out_again()
    {
        NewGame();
        GameObject ore = OreData.Instance.GetSpriteById(1);
        // Removing the same ore twice must pool it only once, so the second fetch below builds a
        // new object. The removed ore is parked at (99, 99).
        OreData.Instance.Remove(ore);
        OreData.Instance.Remove(ore);
        Assert.Equal(new Vector2(99, 99), (Vector2)ore.transform.position);
        // A pooled ore is reused for another id, and its life is reset to that id's value of 200.
        Assert.Same(ore, OreData.Instance.GetSpriteById(2));
        Assert.Equal(200, ore.GetComponent<OreController>().Life);
        Assert.NotSame(ore, OreData.Instance.GetSpriteById(2));
        // Id 0 yields an inactive object with 100 life.
        GameObject plain = OreData.Instance.GetSpriteById(0);
        Assert.False(plain.activeSelf);
        Assert.Equal(100, plain.GetComponent<OreController>().Life);
    }
}
