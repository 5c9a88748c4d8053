/*
 * Shows an in-game instructions screen built with Unity's immediate-mode GUI. It fades in from
 * black on start, and fades back to black before loading the title scene. OnGUI rebuilds the whole
 * screen on every GUI event: a 320-wide controls picture on the left, then a tab bar whose
 * selected index picks which block of help text fills a fixed-height box, then a row with a
 * picture toggle and a Back To Menu button. The fields toolbarInt, gameModesInt, controlsNum and
 * scrollPosition carry the user's choices from one OnGUI call to the next. The doFader coroutine
 * and OnGUI share the fader value: the coroutine steps it each frame, and OnGUI draws a
 * full-screen black box with that value as its alpha whenever it is above zero.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class instructionsGUI : MonoBehaviour
{
    /// <summary>
    /// Skin assigned to GUI.skin at the start of every OnGUI call; the string style names used
    /// below (SM_BOX_SMALL, labeloptions, labelheader, black) are looked up in it.
    /// </summary>
    [SerializeField]
    public GUISkin mySkin;

    /// <summary>
    /// Left-hand picture while controlsNum is 0; imageGamepad is shown instead when it is 1. Both
    /// are drawn at 320 by 500 layout units.
    /// </summary>
    [SerializeField]
    public Texture2D imageKeys;

    [SerializeField]
    public Texture2D imageGamepad;

    /// <summary>
    /// Powerup icons drawn at 64 by 64 beside their descriptions on the Powerups tab. They are
    /// drawn in the order Gravity, Mirror, Nitro, Superjump, Teleport, which is not the declaration
    /// order.
    /// </summary>
    [SerializeField]
    public Texture2D p_Gravity;

    [SerializeField]
    public Texture2D p_Superjump;

    [SerializeField]
    public Texture2D p_Nitro;

    [SerializeField]
    public Texture2D p_Mirror;

    [SerializeField]
    public Texture2D p_Teleport;

    /// <summary>
    /// Alpha of the full-screen black overlay drawn at the end of OnGUI. At 1 the overlay is fully
    /// black, and it is not drawn at all once the value is at or below 0. The initial 1 matches the
    /// value the fade-in starts from.
    /// </summary>
    private float fader = 1.0f;
    // Set by the first fade-out, so a second Back To Menu press does not restart it.
    private bool fadingOut = false;
    /// <summary>
    /// Scroll offset of the Game Options list. It has to live in a field because BeginScrollView
    /// takes the previous offset and returns the new one on every call.
    /// </summary>
    private Vector2 scrollPosition = Vector2.zero;
    private int scrollHeight = Screen.height;
    private string txtOverview = string.Empty;
    private string txtGamemodes = string.Empty;
    private string txtSupport = string.Empty;
    private string txtNews = string.Empty;
    private int txtWidth = 500;
    /// <summary>
    /// Selected top tab index, fed back into GUILayout.Toolbar on each call so the selection
    /// persists. With five toolbarStrings entries, the toolbar yields 0 to 4.
    /// </summary>
    private int toolbarInt = 0;
    /// <summary>
    /// Selected Game Modes sub-tab. The six gameModes entries map by index onto cases 0 to 5 of the
    /// inner switch, and the value is kept while other top tabs are showing.
    /// </summary>
    private int gameModesInt = 0;
    /// <summary>
    /// The order here defines the toolbarInt values the outer switch tests: Overview 0, Game Modes
    /// 1, Powerups 2, Playing Hints 3, Game Options 4.
    /// </summary>
    private string[] toolbarStrings = new[] { "Overview", "Game Modes", "Powerups", "Playing Hints", "Game Options" };
    /// <summary>
    /// Each label contains a newline, so each button shows two lines of text; the sub-toolbar that
    /// uses them is 44 high rather than the 30 of the main toolbar.
    /// </summary>
    private string[] gameModes = new[] { "Go\nCrazy", "Timed\nGames", "Bubble\nBonus", "Trick\nMaster", "Air Speed\nFreak", "Bonus\nRound Up" };

    /// <summary>
    /// Button captions indexed by controlsNum. The caption names the picture that is not on screen,
    /// so at 0 (keyboard picture showing) the button offers the gamepad view.
    /// </summary>
    private String[] controls = new[] { "Show GamePad Controls", "Show Keyboard Controls" };
    /// <summary>
    /// Which controls picture is shown: 0 for keyboard, 1 for gamepad. The button at the bottom
    /// cycles it 0, 1, 0.
    /// </summary>
    private int controlsNum = 0;
    /// <summary>
    /// Starts the fade-in as soon as the component starts, so the screen appears out of black.
    /// </summary>
    public void Start()
    {
        StartCoroutine(doFader("IN"));
    }
    /// <summary>
    /// Coroutine that animates fader in the direction named by dir. "IN" ramps it from 1 down past
    /// 0. "OUT" ramps it from 0 up past 1 and then loads the title scene. Any other string ends at
    /// once without touching fader. Both ramps move 2 units per second of frame time, so each takes
    /// about half a second: at 60 frames per second each step is about 0.033, and about 30 frames
    /// are needed.
    /// </summary>
    public IEnumerator doFader(String dir)
    {

        if (dir == "IN")
        {
            // Resetting to 1 makes the fade start fully black, whatever the field held before.
            fader = 1.0f;
            // Each pass steps once and then yields until the next frame. The last step can
            // overshoot, e.g. 0.02 minus 0.033 gives -0.013. OnGUI then stops drawing the overlay,
            // because it only draws while fader is above 0.
            while (fader > 0)
            {
                fader -= Time.deltaTime * 2;
                yield return null;
            }
        }
        else if (dir == "OUT" && !fadingOut)
        {
            // The flag is set before the first yield. A second OUT call in a later frame therefore
            // finds it true and falls through both branches, so only one fade and one scene load
            // happen.
            fadingOut = true;
            // Starting at 0 makes the black overlay begin fully clear and darken from there.
            fader = 0.0f;
            while (fader < 1)
            {
                // The last step can pass 1, e.g. 0.98 plus 0.033 gives about 1.01. The loop then
                // ends and the scene load follows.
                fader += Time.deltaTime * 2;
                yield return null;
            }

            // Runs only after the overlay has reached full opacity, so the switch to the _title
            // scene happens behind a black screen. fadingOut is not cleared here; loading a scene
            // by name replaces the current scene.
            Application.LoadLevel("_title");
        }
    }
    /// <summary>
    /// Immediate-mode GUI callback that Unity can call several times per frame (layout, repaint and
    /// input events). Every layout group must therefore be opened and closed the same way on each
    /// call. The screen is laid out at a fixed 800 by 500 size and then either centred or scaled
    /// down to fit.
    /// </summary>
    public void OnGUI()
    {
        // Set on each call because GUI.skin applies to the current OnGUI pass.
        GUI.skin = mySkin;
        // Saved so the fade overlay at the end can draw in unscaled screen coordinates, even if
        // the scaling matrix below has been applied.
        Matrix4x4 oldMatrix = GUI.matrix;
        float ratioX = 1;
        float ratioY = 1;
        // Scaling is decided per axis. A screen narrower than 800 gets x scaled by 640/800 = 0.8,
        // and one shorter than 500 gets y scaled by 480/500 = 0.96, so the 800 by 500 layout
        // becomes 640 by 480. A 1024 by 480 screen, for example, keeps x at 1 and sets y to 0.96.
        if (Screen.width < 800 || Screen.height < 500)
        {
            if (Screen.width < 800)
                ratioX = 640 / 800f;
            if (Screen.height < 500)
                ratioY = 480 / 500f;

            Vector3 transformPos = new Vector3(0, 0, 0);
            Quaternion transformRot = Quaternion.Euler(0, 0, 0);
            Vector3 transformScale = new Vector3(ratioX, ratioY, 1);
            // Pure scale about the origin, with no translation or rotation, so the scaled layout
            // stays anchored at the top-left corner of the screen.
            Matrix4x4 transformMatrix = Matrix4x4.TRS(transformPos, transformRot, transformScale);
            GUI.matrix = transformMatrix;
        }

        // When the screen is at least 800 by 500, no scaling is applied and the fixed-size area is
        // centred instead. On 1024 by 768, for example, the group starts at (1024/2-400,
        // 768/2-250) = (112, 134). Inside the group, layout positions are relative to that corner.
        if (Screen.width > 799 && Screen.height > 499)
            GUI.BeginGroup(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 250, 800, 500));
        // Everything is laid out in one 800 by 500 horizontal row: a 320-wide picture column, and
        // the text column beside it.
        GUILayout.BeginHorizontal(GUILayout.Width(800), GUILayout.Height(500)); // Begin Horizontal
        {
            // Exactly one of the two pictures is drawn, because the toggle button wraps
            // controlsNum back to 0 after 1.
            if (controlsNum == 0)
                GUILayout.Label(imageKeys, GUILayout.Width(320), GUILayout.Height(500));
            else if (controlsNum == 1)
                GUILayout.Label(imageGamepad, GUILayout.Width(320), GUILayout.Height(500));
            // Right-hand column. It holds the tab bar, the content box and the button row, top to
            // bottom; its nested Begin and End calls must stay matched on every call.
            GUILayout.BeginVertical(); // Begin Vertical1
            {
                GUILayout.Space(20);
                // Toolbar returns the clicked index, or the index passed in when nothing is
                // clicked. Assigning the result back keeps the selection between calls.
                toolbarInt = GUILayout.Toolbar(toolbarInt, toolbarStrings, GUILayout.Height(30));
                // Fixed 405-high box in the skin's SM_BOX_SMALL style, so the button row below
                // keeps its place whichever tab is shown. Only the Game Options tab puts its
                // content in a scroll view.
                GUILayout.BeginVertical("SM_BOX_SMALL", GUILayout.Height(405));
                {
                    // Only the branch for the selected tab emits controls, so switching tabs
                    // changes the box contents and nothing else.
                    switch (toolbarInt)
                    {
                        case 0:
                            GUILayout.BeginVertical();
                            // labeloptions is used for section headings here and on the Game Modes
                            // and Playing Hints tabs; labelheader is used for item titles on the
                            // Powerups and Game Options tabs.
                            GUILayout.Label("Welcome to the StuntMANIA!jnr instructions", "labeloptions");
                            GUILayout.Label("StuntMANIA!jnr is a very easy game to play and a fun and challenge game to master.\n" +
                            "It will thoroughly entertain you with it’s many game play modes and free form style.");
                            GUILayout.Label("What’s in StuntMANIA!pro?", "labeloptions");
                            GUILayout.Label("StunMANIA!pro has 10 amazing levels to explore and preform crazy stunts in. It also has 8 awesome cars to choose from, each with differing driving styles due to the nature of their design.");
                            GUILayout.Label("StunMANIA!pro has cool driving obsatcles that you can turn on in the Games Options screen, like crates and witches hats for you to drive into, push around and use to help you achieve mega stunts!");
                            GUILayout.Label("Controlling Your Cars", "labeloptions");
                            GUILayout.Label("The cars in StuntMANIA can be controlled with your keyboard and/or a GamePad. The controls for the keyboard are visible on the left of this screen. You can see the GamePad controls bu clicking on the [SHOW GAMEPAD CONTROLS] button below.");
                            GUILayout.Label("We have tried to make StntMANIA compatible with as many GamePads as we could get our hands on, but recommend the Logitech range of GamePads to ensure full compatibility.");
                            GUILayout.Label("You can view the keyboard controls at any stage suring your level by Pausing your game with the P key.");
                            GUILayout.EndVertical();
                            break;
                        case 1:
                            GUILayout.BeginVertical();
                            {
                                // Second-level tab bar, handled like the main toolbar; its index
                                // picks one of six heading-and-paragraph pairs.
                                gameModesInt = GUILayout.Toolbar(gameModesInt, gameModes, GUILayout.Height(44));
                                switch (gameModesInt)
                                {
                                    case 0:
                                        GUILayout.Label("Just Go Crazy", "labeloptions");
                                        GUILayout.Label("Your aim in Just Go Crazy is to have fun, muck around, explore each level, try new tricks and well... just go crazy!\n\nThere is no specific goal in the game play mode... each level is just an open playing field, so you can explore and play.\n\nYou will earn scores in this game play mode by performing stunts and tricks, collecting bonuses and powerups etc, that will be saved on the high scores server, and your ranks will reflect what you achieve in this mode, so try to accumulate as high a score as possible if you are rank concious.\n\nTo finish this game play mode, simply hit ESC to go to the high scores list.");
                                        break;
                                    case 1:
                                        GUILayout.Label("Timed Games", "labeloptions");
                                        GUILayout.Label("Timed Games are just like Go Crazy games, but you get to select a limited time to play for.\n\nYou have the choice of playing for 60, 120, 180 and 360 seconds and your main aim is to achieve the highest score you can in the limited time you choose to play for.\n\nYou can press ESC at ay time during the game to go back to the main menu.");
                                        break;
                                    case 2:
                                        GUILayout.Label("Bubble Bonus", "labeloptions");
                                        GUILayout.Label("Your aim in Bubble Bonus is to drive around and collect the 21 numbered bonuses in the correct order as quick as you can.\n\nFor each bonus collected in the correct order you gain points, for each incorrect bonus you lose points. The placement of each bonuses is random for each game, but you have a blue arrow on top of your car that will always point to the next bubble!\n\nYou must collect all 21 bubbles to finish the game. You can press ESC at ay time during the game to go back to the main menu.");
                                        break;
                                    case 3:
                                        GUILayout.Label("Trick Master", "labeloptions");
                                        GUILayout.Label("Your aim in Trick Master is to become the ultimate trick master!\n\nTo pass this challenge you must perform 20 SuperSpins, 30 Hangtimes, 10 Awesome Hangtimes and 5 Insane Hangtimes as quick as possible.\n\nYour score is based on how quickly you can complete the range of tricks.\n\nYou must perform all tricks to finish the game. You can press ESC at ay time during the game to go back to the main menu.");
                                        break;
                                    case 4:
                                        GUILayout.Label("Air Speed Freak (Pro Only)", "labeloptions");
                                        GUILayout.Label("Your aim of Air Speed Freak is to earn 1,000,000 points as quickly as possible. You accomplish this by traveling as fast as you can while you are airborne!\n\nDrive of ramps, jumps, hills and platforms as fast as you can and watch your air time score go up. The faster you are travelling in the air, the quicker your score goes up. Use your power-ups to help you achieve the most airtime.\n\nYou must reach 1,000,000 to finish the game. You can press ESC at ay time during the game to go back to the main menu.");
                                        break;
                                    case 5:
                                        GUILayout.Label("Bonus Roundup (Pro Only)", "labeloptions");
                                        GUILayout.Label("Your aim in Bonus Roundup is to collect 80% in total of all of the green, yellow and pink bonuses in each level as quickly as possible. This sounds easier than it is though, because we have made sure that some bonuses in every level are fairly hard to get to.\n\nYou will really need to practice how to jump and fly through the air as far and high as you can if you are going to get the harder ones. Some bonuses are also only possible to get to via the Teleport Powerup.\n\nYou will be shown how many bonuses in total you need to collect to finish the game. You can press ESC at ay time during the game to go back to the main menu.");
                                        break;
                                }
                            }
                            GUILayout.EndVertical();
                            break;
                        // Powerups tab: five rows, each with an icon and a titled description.
                        case 2:
                            GUILayout.BeginVertical();
                            {
                                // Each row is a horizontal group holding the 64 by 64 icon and a
                                // vertical stack of title and text. The five rows repeat the same
                                // Begin/End pairs, and each Begin needs its matching End for the
                                // layout to stay balanced.
                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.Label(p_Gravity, GUILayout.Width(64), GUILayout.Height(64));
                                    GUILayout.BeginVertical();
                                    {
                                        GUILayout.Label("GRAVITY (Pro Only)", "labelheader");
                                        GUILayout.Label("Collect this powerup and then use your [ and ] keys to adjust gravity! Turning gravity down will give you more airtime and allow you to perform more spectacular tricks! As you adjust the gravity with the [ and ] keys, you will see the gravity icon change to indicate how much gravity is being applied.");
                                    }
                                    GUILayout.EndVertical();
                                }
                                GUILayout.EndHorizontal();
                                GUILayout.BeginHorizontal();
                                {

                                    GUILayout.Label(p_Mirror, GUILayout.Width(64), GUILayout.Height(64));
                                    GUILayout.BeginVertical();
                                    {
                                        GUILayout.Label("MIRROR", "labelheader");
                                        GUILayout.Label("Instantly rotate your cars direction 180 degrees... great for bonus pickups and getting out of the tricking corners and locations!");
                                    }
                                    GUILayout.EndVertical();
                                }
                                GUILayout.EndHorizontal();
                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.Label(p_Nitro, GUILayout.Width(64), GUILayout.Height(64));
                                    GUILayout.BeginVertical();
                                    {
                                        GUILayout.Label("NITRO", "labelheader");
                                        GUILayout.Label("Increase your speed for a limited time to gain extra lift off ramps and jumps. Your Nitro ability automatically replenishes over time so you never run out. Watch the nitro icon to see how much nitro you have.");
                                    }
                                    GUILayout.EndVertical();
                                }
                                GUILayout.EndHorizontal();
                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.Label(p_Superjump, GUILayout.Width(64), GUILayout.Height(64));
                                    GUILayout.BeginVertical();
                                    {
                                        GUILayout.Label("SUPERJUMP", "labelheader");
                                        GUILayout.Label("Greatly increase your stunt cars jumping height to give you more airtime and further reach when jumping off ramps. Use this powerup wigth the Gravity and Nitro Powerups to travel huge distances through the air.");
                                    }
                                    GUILayout.EndVertical();
                                }
                                GUILayout.EndHorizontal();
                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.Label(p_Teleport, GUILayout.Width(64), GUILayout.Height(64));
                                    GUILayout.BeginVertical();
                                    {
                                        GUILayout.Label("TELEPORT", "labelheader");
                                        GUILayout.Label("Instantly teleport to the most difficult part of each level. You only get three Teleports, so use them wisely. be careful how fast you are traveling when you teleport as you may not land where to expect!");
                                    }
                                    GUILayout.EndVertical();
                                }
                                GUILayout.EndHorizontal();
                            }
                            GUILayout.EndVertical();
                            break;
                        case 3:
                            GUILayout.BeginVertical();
                            {
                                GUILayout.Label("How do I earn higher scores?", "labeloptions");
                                GUILayout.Label("There are many ways of earning scores in StuntMANIA!jnr. Collecting bonuses is an obvious way, but you can also perform tricks by spinning your car as fast as you can and staying airborne as long as you can.\n\nSpin my car? Yes, your spinout score will accumulate faster when your car is spinning faster, so you are encouraged to slam your car into things, jump off things and experiment a lot, but most importantly, just have fun!");
                                GUILayout.Label("You can also control your car's spin while mid-air using the SHIFT + ARROW keys. When you hold down your SHIFT key, you will see an arrow key help guid pop up at the bottom of your screen.");
                                GUILayout.Label("While you are on the ground, holding the SHIFT key and the UP ARROW key will make your car perform a wheelie. See if you can make your wheels glow whle doing wheelies!");
                                GUILayout.Label("Ay hidden and bonus stuff to find?", "labeloptions");
                                GUILayout.Label("Of course! There are some additional ways of earning bonus points that we want you to find for yourself. They are worth a lot of points and some but not all can be performed in most levels.");
                            }
                            GUILayout.EndVertical();
                            break;
                        // Game Options tab: a fixed intro paragraph, then a scroll view holding
                        // every option's title and description.
                        case 4:
                            GUILayout.BeginVertical();
                            {
                                GUILayout.Label("The Game Options offer you a large range of tweak-ability in game visuals that may make the game look better when turned on. Please keep in mind that turning some of these settings on may also dramatically decrease performance of the game if your computer is not fast enough to use them.");
                                // The option list scrolls inside the tab box while the intro
                                // paragraph above it stays in place.
                                scrollPosition = GUILayout.BeginScrollView(scrollPosition);
                                {
                                    GUILayout.Label("Steering Sensitivity", "labelheader");
                                    GUILayout.Label("Increasing the steering sensitivity will make your vehicle turn sharper and faster.");
                                    GUILayout.Label("Steering Return", "labelheader");
                                    GUILayout.Label("Increasing this option will make your vehicle straighten back up faster and snappier.");
                                    GUILayout.Label("Sound Settings", "labelheader");
                                    GUILayout.Label("Allows you to change between hearing just music, just sound, music and sound or no sound at all.");
                                    GUILayout.Label("Master Volume", "labelheader");
                                    GUILayout.Label("Change the volume of sound in game.");
                                    GUILayout.Label("Turn Off Car Bump Sound", "labelheader");
                                    GUILayout.Label("This will stop the bouncing sound you hear when the car goes over a bump or crashes into something.");
                                    GUILayout.Label("Turn Off Car Break Sound", "labelheader");
                                    GUILayout.Label("This will stop the break sound you hear when you push the Break key.");
                                    GUILayout.Label("Save Scores on S3 Server", "labelheader");
                                    GUILayout.Label("Turning this option on will save your scores to Quamelin’s global server, allowing you to compare your rank to other players around the world. You must have an active internet connection at the time of saving for this option to work. If this option is off, your scoreswill not be saved.");
                                    GUILayout.Label("Rear View Mirror", "labelheader");
                                    GUILayout.Label("Turning this option on will display a little window which will allow you to see behind you.");
                                    GUILayout.Label("Speedometer", "labelheader");
                                    GUILayout.Label("Turning this option on will bring up a gauge telling you how fast you are going.");
                                    GUILayout.Label("FPS Counter", "labelheader");
                                    GUILayout.Label("This will show you how many frames per second your graphics card is achieving. If it falls below 40 frames per second try turning OFF some of these options:\nReal Shadows, Camera Motionblur, Camera Glow, Rear View Mirror.");
                                    GUILayout.Label("Car Visual FX", "labelheader");
                                    GUILayout.Label("This will allow you to turn on/of the Visual FX & Particles on the Car, like the yellow trails.");
                                    GUILayout.Label("Car Exhaust Lights", "labelheader");
                                    GUILayout.Label("This will allow you to turn on/of the exhaust lights from the cars. The exhaust lights take a lot of CPU power to have on.");
                                    GUILayout.Label("Include Bonuses", "labelheader");
                                    GUILayout.Label("Turn the bonuses on/off in your games.");
                                    GUILayout.Label("Include Bonus Lights", "labelheader");
                                    GUILayout.Label("Turning this on will make the Bonuses light up your level. This can be expensive on the CPU.");
                                    GUILayout.Label("Include Powerups", "labelheader");
                                    GUILayout.Label("Turn the Powerups on/off in your games.");
                                    GUILayout.Label("Include Driving Obstacles", "labelheader");
                                    GUILayout.Label("Includes obstacles like crates and witches hats in levels that you can drive into and push around.");
                                    GUILayout.Label("Default Camera View", "labelheader");
                                    GUILayout.Label("Selects the starting camera view when you start a game.");
                                    GUILayout.Label("Camera Rotation Dampening", "labelheader");
                                    GUILayout.Label("Selects whether to snap the main camera back quickly behind the car (dampening off) or keep the camera fairly loose as it travels around you (On - Default way the camera usually works).");
                                    GUILayout.Label("Use Real Shadows", "labelheader");
                                    GUILayout.Label("This option will turn on Real Shadow Calculation in your games, but at an extreme hit to performance. Be careful turning this on.");
                                    GUILayout.Label("Environment Casts Shadows", "labelheader");
                                    GUILayout.Label("This option will turn will the objects in each level to cats Real Shadows. This looks great, but it adds an extreme hit to performance. Be careful turning this on.");
                                    GUILayout.Label("Camera Motionblur", "labelheader");
                                    GUILayout.Label("This option adds a nice motionblur effect, turning this option on may cause the game to perform slower.");
                                    GUILayout.Label("Scaling Motionblur", "labelheader");
                                    GUILayout.Label("This option adds a better looking MotionBlur, giving you more sense of speed. Yes, this will tax your CPU, so be careful when turning on.");
                                    GUILayout.Label("Camera Glow", "labelheader");
                                    GUILayout.Label("Turning this option on gives a nice glow effect, this option may also cause the game to perform slower.");
                                    GUILayout.Label("Optimum Night Time Visuals", "labelheader");
                                    GUILayout.Label("Turning this option on will set your game to look the best when playing in Night Time Modes.");
                                    GUILayout.Label("Low Quality Lights", "labelheader");
                                    GUILayout.Label("Will lower the visual quality of the lights in each level, but will improve speed performance in game.");
                                    GUILayout.Label("Force Low Quality", "labelheader");
                                    GUILayout.Label("Turning this option on will force all Higher Quality settings off to improve performance on older hardware. This will over-ride your other settings.");
                                }
                                GUILayout.EndScrollView();
                                GUILayout.Space(10);
                            }
                            GUILayout.EndVertical();
                            break;
                        case 5:
                            GUILayout.BeginVertical();
                            {
                                GUILayout.Label("System Details", "labeloptions");
                                GUILayout.Label("Graphics Vendor:\t" + SystemInfo.graphicsDeviceVendor, "labeloptions");
                                GUILayout.Label("Graphics Device:\t\t" + SystemInfo.graphicsDeviceName, "labeloptions");
                                GUILayout.Label("Graphics Version:\t" + SystemInfo.graphicsDeviceVersion, "labeloptions");
                                GUILayout.Label("Graphics Memory:\t" + SystemInfo.graphicsMemorySize + "mb", "labeloptions");
                                GUILayout.Label("\nQuamelin Games Support Server", "labeloptions");
                                GUILayout.Label(txtNews, GUILayout.Width(txtWidth));
                            }
                            GUILayout.EndVertical();
                            break;
                    }
                }
                GUILayout.EndVertical();

                GUILayout.BeginHorizontal(); // Begin Horizontal2
                {
                    // Clicking advances controlsNum and wraps 1 back to 0, so both the picture on
                    // the left and this caption swap between keyboard and gamepad.
                    if (GUILayout.Button(controls[controlsNum], GUILayout.Height(30)))
                    {
                        controlsNum++;
                        if (controlsNum > 1)
                            controlsNum = 0;
                    }
                    // Pushes the Back To Menu button to the right end of the row.
                    GUILayout.FlexibleSpace();
                    // Every click starts a new coroutine, but doFader's fadingOut check makes
                    // repeat clicks end at once. Only the first click fades out and loads the
                    // title scene.
                    if (GUILayout.Button("Back To Menu", GUILayout.Height(30)))
                        StartCoroutine(doFader("OUT"));
                }
                GUILayout.EndHorizontal(); // End Horizontal2
            }
            GUILayout.EndVertical(); // End Vertical
            GUILayout.Space(5);
        }
        GUILayout.EndHorizontal(); // End Horizontal
        // Uses the same test as the BeginGroup call, so a group is closed only when one was opened
        // in this same call.
        if (Screen.width > 799 && Screen.height > 499)
            GUI.EndGroup();

        // Drawn after the group has been closed, so it is not clipped to the 800 by 500 area.
        if (fader > 0)
        {
            // Restores the unscaled matrix, so the box spans the real screen size rather than
            // being shrunk by 0.8 or 0.96.
            GUI.matrix = oldMatrix;
            // Only alpha changes and the current tint is kept. During fade-in alpha falls from 1
            // toward 0; during fade-out it rises from 0 toward 1.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, fader);
            // Empty box in the skin's black style covering the full screen. It is drawn last in
            // OnGUI, so it sits over everything else this script draws.
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "black");
        }
    }
}
