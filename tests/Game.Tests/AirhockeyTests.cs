/*
 * Plays whole air hockey matches. Scene builds the table, puck, goals, both pushers and the UI in
 * one Engine.Build, then runs a frame. Goal scores by handing the puck a collision with a goal
 * collider. Each test then only scores goals and reads the UI, the saved love and the reward. One
 * test covers a win, the next level and the exit; the other covers a loss and a restart.
 */
using Airhockey;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AirhockeyTests
{
    // The Airhockey scene: a camera above the table, the puck, both goals (layer 9), the player's and the AI's pushers, the UI.
    static AirhockeyUIController Scene(out PuckController puck, out Collider playerGoal, out Collider enemyGoal)
    {
        World.Fresh();
        World.Keepers();
        // The lambda fills these locals, and the out parameters are set only after it runs,
        // because a C# lambda cannot capture an out parameter.
        AirhockeyUIController ui = null;
        PuckController p = null;
        Collider mine = null, theirs = null;
        Engine.Build(() =>
        {
            Transform camera = World.Make<Camera>("Camera").transform;
            camera.position = new Vector3(0, 10, 0);
            camera.rotation = Quaternion.Euler(90, 0, 0);
            var table = World.Make<Collider>("Table");
            table.transform.localScale = new Vector3(8, 0.1f, 12);
            p = World.Make<PuckController>("Puck");
            p.gameObject.AddComponent<Rigidbody>();
            mine = World.Make<Collider>("PlayerGoal");
            theirs = World.Make<Collider>("EnemyGoal");
            // Both goals share layer 9, so the goal that was scored is told apart only by the
            // collider passed to Goal.
            mine.gameObject.layer = theirs.gameObject.layer = 9;
            var screen = World.Make<AirhockeyScreenController>("Screen");
            screen.puck = p;
            var pusher = World.Make<PusherController>("Pusher");
            pusher.screenController = screen;
            pusher.raycastCollider = table;
            pusher.restrictionRect = new Vector4(-3, 3, -5, -0.2f);
            var ai = World.Make<PusherAI2>("PusherAI");
            ai.puck = p.transform;
            ai.screenController = screen;
            ui = World.Wire(World.Make<AirhockeyUIController>("UI"));
            // Both result windows start hidden, so the activeSelf checks see only what a finished
            // match opened.
            ui.winWindow.SetActive(false);
            ui.loseWindow.SetActive(false);
        });
        Engine.Frame();
        puck = p; playerGoal = mine; enemyGoal = theirs;
        return ui;
    }

    /// <summary>
    /// OnCollisionEnter is called directly because no physics runs here. The frame after it lets
    /// the score and windows update before the next goal or assert.
    /// </summary>
    static void Goal(PuckController puck, Collider goal) { Engine.Call(puck, "OnCollisionEnter", new Collision(goal)); Engine.Frame(); }

    // G10: the player's pusher follows the finger; three goals win the reward in love, next level pays more; exit to the rooms.
    [Fact]
    public void ThreeGoalsWinLoveThenNextLevelAndExit()
    {
        AirhockeyUIController ui = Scene(out PuckController puck, out Collider playerGoal, out Collider enemyGoal);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        // The camera looks straight down from y = 10, so a pointer right of centre in the lower
        // quarter of the screen should put the pusher at positive x and below -0.2 on z.
        Input.mousePosition = new Vector3(Screen.width / 2 + 100, Screen.height / 4);
        Engine.Frame();
        Transform pusher = GameObject.Find("Pusher").transform;
        Assert.True(pusher.position.x > 0 && pusher.position.z < -0.2f);

        // Worked case: three goals into the enemy's goal give a score of "3", the win window and
        // 10 love; after NextLevel the score is "0" and the reward reads 15.
        for (int i = 0; i < 3; i++) Goal(puck, enemyGoal);
        Assert.Equal("3", ui.playerScoreText.text);
        Assert.True(ui.winWindow.activeSelf);
        Assert.Equal(10, ControllerSaveLove.GetLove());

        ui.NextLevel();
        Assert.Equal("0", ui.playerScoreText.text);
        Assert.Equal(15, ui.screenController.GetRewardAmount());

        ui.Exit();
        Engine.Frame();
        Assert.Equal("2_Rooms", SceneManager.GetActiveScene().name);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
    }

    // A goal stops the puck and serves it from the scored-on side; three goals in the player's own goal lose with no
    // reward, later goals change nothing; a restart starts a fresh match.
    [Fact]
    public void GoalsServeFromTheLosersHalfAndThreeAgainstLose()
    {
        AirhockeyUIController ui = Scene(out PuckController puck, out Collider playerGoal, out Collider enemyGoal);
        // The puck is given speed first, so a zero velocity after the goal shows that the goal
        // stopped it.
        puck.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
        Goal(puck, enemyGoal);
        Assert.Equal(Vector3.zero, puck.GetComponent<Rigidbody>().velocity);
        Assert.True(puck.transform.position.z > 0);

        // One goal for the player, then four against: the third goal against already lost the
        // match, so the fourth leaves the player's score at "1", the reward at 0 and love at 0,
        // while the puck is served from the player's half.
        for (int i = 0; i < 4; i++) Goal(puck, playerGoal);
        Assert.True(puck.transform.position.z < 0);
        Assert.Equal("1", ui.playerScoreText.text);
        Assert.True(ui.loseWindow.activeSelf);
        Assert.False(ui.winWindow.activeSelf);
        Assert.Equal(0, ui.screenController.GetRewardAmount());
        Assert.Equal(0, ControllerSaveLove.GetLove());

        // RestartLevel resets the scores and sets the reward back to 10, with no frame run in
        // between.
        ui.RestartLevel();
        Assert.Equal("0", ui.enemyScoreText.text);
        Assert.Equal(10, ui.screenController.GetRewardAmount());
        Assert.True(ui.screenController.MatchStarted);
    }
}
