/*
 * Checks the station, gates, menu, bag, NPC areas, monster and animations by driving the car and
 * reading GameManager's gate items, the active scene objects and the HUD. Gate state is checked
 * both live and after a Continue, which reloads what the last focus-off save wrote.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The world around the car: service station, gates, menu, bag, NPCs, monster, animations.
public class WorldTests : Play
{
    /// <summary>
    /// Null when no gate door is active in the scene.
    /// </summary>
    static GameObject Door => Engine.Active<SpriteAnimation>().FirstOrDefault()?.gameObject;
    /// <summary>
    /// Gates are numbered from 1 here, while the list is indexed from 0.
    /// </summary>
    static ChuanSongUiItem Gate(int i) => GameManager.Instance.chuanSongUiItems[i - 1];
    /// <summary>
    /// Null once the monster has been destroyed.
    /// </summary>
    static MasterItem Monster => Engine.Active<MasterItem>().FirstOrDefault();

    /// <summary>
    /// Fuel 150.5 is 49.5 short of 200 and costs 49 × 2 = 98 coins, so only whole missing units are
    /// billed. Life 200 is 40 short of 240 and costs 80.
    /// </summary>
    [Fact]
    public void Service_station_refills_life_and_fuel_for_coin_per_missing_unit()
    {
        NewGame();
        Data.oli = 150.5;
        Data.life = 200;
        Do("tap Service", "tap AddOli");
        Assert.Equal(200, Data.oli);
        Assert.Equal(500 - 49 * 2, Data.coin);
        Do("tap AddLife");
        Assert.Equal(240, Data.life);
        Assert.Equal(500 - 49 * 2 - 40 * 2, Data.coin);

        // Ten coins cannot pay for either refill, so life, fuel and coins are all left unchanged.
        Data.coin = 10;
        Data.life = 200;
        Data.oli = 150;
        Do("tap AddLife", "tap AddOli");
        Assert.Equal(200, Data.life);
        Assert.Equal(150, Data.oli);
        Assert.Equal(10, Data.coin);
    }

    [Fact]
    public void Gate_is_unlocked_placed_travelled_to_and_deleted()
    {
        NewGame();
        // One second of driving puts the car at x 25, inside the gates area.
        Do("stick 1 0", "wait 1", "stick 0 0", "tap Gates");
        Assert.Contains("Gate1Deep: 未解锁", Screen);
        Assert.Contains("[Gate1UnLock]", Screen);
        Assert.DoesNotContain("[Gate2UnLock]", Screen);
        Do("tap Gate1UnLock");
        Assert.Contains("Gate1Deep: 未使用", Screen);
        Do("tap Gate1");
        Assert.Contains("Gate1Deep: 深度：0", Screen);
        Assert.Contains("Tip: 已安置传送门", Screen);
        // The door is placed at the centre of the car's column, x 25.5, at y 0.
        Assert.Equal(new Vector2(25.5f, 0), (Vector2)Door.transform.position);

        // After driving back to x 20, travelling through gate 1 returns the car to x 25.5 on the
        // ground.
        Do("stick -1 0", "wait 1", "stick 0 0", "tap Gate1", "wait 4");
        Assert.Equal(25.5f, At.x, 2);
        Assert.Equal(0.4f, At.y, 2);
        Assert.DoesNotContain("Tip:", Screen);
        Do("focus off");
        Eventually(() => Saved<PlayerData>("Player_data")?.chuanSongData[0].status == ChuanSongUiItem.Status.Used);
        // The delete happens after the save, so Continue restores the placed gate and its door.
        Do("tap Gate1Delete", "wait 0.02");
        Assert.Contains("Gate1Deep: 未使用", Screen);
        Assert.Null(Door);

        Continue();
        Assert.Equal("深度：0", Gate(1).deep.text);
        Assert.NotNull(Door);
    }

    [Fact]
    public void Gate_unlocks_only_with_both_its_depth_and_its_gold()
    {
        // A max depth of -10 reaches gate 2 but not gate 3. Forty gold is too little for gate 2,
        // which is still UnLock.
        Continue(new PlayerData { maxDeep = -10, goldCoin = 40 });
        Assert.True(Gate(2).unLock.gameObject.activeSelf);
        Assert.False(Gate(3).unLock.gameObject.activeSelf);
        Gate(2).UnLock();
        Assert.Equal(ChuanSongUiItem.Status.UnLock, Gate(2).data.status);
        // With 100 gold, gate 3 still fails on depth. Gate 2 then unlocks and its 50 gold is
        // taken, leaving 50.
        Data.goldCoin = 100;
        Gate(3).UnLock();
        Assert.Equal(ChuanSongUiItem.Status.UnLock, Gate(3).data.status);
        Gate(2).UnLock();
        Assert.Equal(ChuanSongUiItem.Status.UnUsed, Gate(2).data.status);
        Assert.Equal(50, Data.goldCoin);
    }

    [Fact]
    public void Menu_pauses_the_game_and_switches_the_sound()
    {
        NewGame();
        // While the menu is open the car stays at x 20 and burns no fuel.
        Do("tap MenuBtn", "stick 1 0", "wait 1");
        Assert.Equal(20f, At.x, 2);
        Assert.Equal(200, Data.oli);
        Assert.Contains("AudioText: 关闭音效", Screen);
        Do("tap Audio", "wait 0.02");
        Assert.Contains("AudioText: 开启音效", Screen);
        AudioManager sound = AudioManager.Instance;
        // Muting sets all four sources to 0. Unmuting restores the background volume to 0.2.
        Assert.All(new[] { sound.bgSource, sound.atkOreSource, sound.flySource, sound.boomSource }, s => Assert.Equal(0, s.volume));
        Do("tap Audio", "wait 0.02");
        Assert.Contains("AudioText: 关闭音效", Screen);
        Assert.Equal(0.2f, sound.bgSource.volume);
        Do("tap CloseMenu", "wait 0.2");
        Assert.True(At.x > 20.5f);
    }

    [Fact]
    public void Bag_icon_shows_and_hides_the_bag()
    {
        NewGame();
        Do("tap BagIcon");
        Assert.Contains("BagTitle: 背包", Screen);
        Do("tap BagIcon");
        Assert.DoesNotContain("BagTitle", Screen);
    }

    [Fact]
    public void Npc_area_shows_its_button_while_the_car_is_in_it()
    {
        NewGame();
        Assert.Contains("[Service]", Screen);
        Assert.DoesNotContain("[Gates]", Screen);
        Do("stick 1 0", "wait 1");
        Assert.DoesNotContain("[Service]", Screen);
        Assert.Contains("[Gates]", Screen);
        Do("stick -1 0", "wait 1");
        Assert.Contains("[Service]", Screen);
        Assert.DoesNotContain("[Gates]", Screen);
    }

    [Fact]
    public void Monster_shoots_a_near_car_and_dug_to_death_drops_its_ore()
    {
        // The car starts within the monster's range at x 31, so it is already hurt after
        // Continue's one-second wait.
        Continue(new PlayerData { space = "(31.0, 1.0, 0.0)" });
        Assert.True(Data.life < 240);
        // Digging into the monster tints it red. After 1.5 s it is gone and its ore is in the bag.
        Do("stick 1 0", "press Dig", "wait 0.1");
        Assert.Equal(Color.red, Monster.spriteRenderer.color);
        Assert.True(Monster.life < 500);
        Do("wait 1.5");
        Assert.Null(Monster);
        Assert.Contains("Ore: 2/20", Screen);
    }

    [Fact]
    public void Monster_fires_only_within_range_and_stray_bullets_vanish()
    {
        // Bullets are the monster's children. At x 28.5 none are fired until the car moves closer.
        Continue(new PlayerData { space = "(28.5, 1.0, 0.0)" });
        Assert.Equal(0, Monster.transform.childCount);
        Do("stick 1 0", "wait 0.4", "stick -1 0", "wait 0.4");
        Assert.True(Monster.transform.childCount > 0);
        // With the car still for 5.2 s, every bullet already fired has vanished.
        Do("stick 0 0", "wait 5.2");
        Assert.Equal(0, Monster.transform.childCount);
    }

    [Fact]
    public void Background_follows_the_camera_and_the_door_cycles_its_frames()
    {
        NewGame();
        Do("stick 1 0", "wait 0.5");
        // The background sits exactly at the car's x and y.
        Transform background = Engine.Active<BackgroundMove>().First().transform;
        Assert.Equal((Vector2)At, (Vector2)background.position);

        Gate(1).UnLock();
        Gate(1).GoSpace();
        var door = Door.GetComponent<SpriteAnimation>();
        // Select is lazy, so each 0.18 s wait runs only as Assert.Equal enumerates. The door steps
        // through four frames, 1, 2, 3, 0, twice.
        var frames = Enumerable.Range(0, 8).Select(_ =>
        {
            Do("wait 0.18");
            return door.NowFrameIndex;
        });
        Assert.Equal(new[] { 1, 2, 3, 0, 1, 2, 3, 0 }, frames);
    }
}
