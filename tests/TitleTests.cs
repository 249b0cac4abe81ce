/*
 * Drives the title screen on a save folder that starts empty. Continue must stay disabled until a
 * save exists. NewGame must ask before it overwrites an existing save.
 */
using System.IO;
using Xunit;

public class TitleTests : Play
{
    [Fact]
    public void Continue_is_disabled_without_a_save_and_loads_the_save()
    {
        // Without a save, tapping Continue leaves the title screen showing.
        Open();
        Assert.Contains("[Continue] (not interactable)", Screen);
        Do("tap Continue");
        Assert.Contains("[NewGame]", Screen);

        Continue(new PlayerData { coin = 123, space = "(10.5, 1.0, 0.0)" });
        Assert.Contains("Coin: 123", Screen);
        Assert.Equal(10.5f, At.x, 2);
    }

    [Fact]
    public void NewGame_starts_at_once_and_asks_before_deleting_a_save()
    {
        // Focus off writes the save that the second title visit must find.
        NewGame();
        Do("focus off");
        Eventually(() => JsonUtil.instance.isFile("Player_data"));

        Open();
        Do("tap NewGame");
        Assert.Contains("Message: 新游戏会覆盖原来的存档，请确认是否继续！", Screen);
        Assert.Contains("YesText: 继续", Screen);
        Assert.Contains("NoText: 取消", Screen);
        // Declining keeps the save file. Confirming deletes it and enters the game, where the Dig
        // button shows.
        Do("tap No");
        Assert.DoesNotContain("Message:", Screen);
        Assert.True(JsonUtil.instance.isFile("Player_data"));

        Do("tap NewGame", "tap Yes");
        Assert.False(JsonUtil.instance.isFile("Player_data"));
        Assert.Contains("[Dig]", Screen);
    }
}
