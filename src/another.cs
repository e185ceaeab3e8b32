/*
 * Runs the title, menu, world-map, staff-roll and ending screens plus one scripted battle, moving
 * one tick per call to run and painting the same mode in draw; s.gametype picks the branch in
 * both. set must come before init, because init and every later call read the Summary, helpers and
 * input it stores. In battle, bchara_turn_num walks the actors from 0 to 4, while btm counts ticks
 * inside one actor's action, reads that actor's bchara_act code and lowers HP through
 * battle_damage. On the world map a walker moves between worldmovepoint entries, using free and
 * free2 as its position, step counter and heading, and the camera follows it. tm counts ticks in
 * the current mode, and clear_per is a shared fade level stepped by clear_up.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;
using DxLibDLL;

public class Another
{
    /// <summary>
    /// Rounds finished in the battle. It rises by one each time the turn counter reaches 4, and
    /// draw shows 5 minus this value as turns left.
    /// </summary>
    public int bturn = 0;
    /// <summary>
    /// Tick counter for the current mode, raised once at the end of every run. Scripts fire on
    /// exact values, so code that sets it to -1 or 179 gets 0 or 180 on the next tick.
    /// </summary>
    public int tm = 0;
    /// <summary>
    /// Tick counter inside one battle actor's action. Each action ends by setting it to -1, so the
    /// increment at the end of run starts the next actor at 0.
    /// </summary>
    public int btm = 0;
    /// <summary>
    /// Whose action plays: 0 to 2 are the party, 3 is the enemy, and 4 is a short pause before the
    /// next round begins.
    /// </summary>
    public int bchara_turn_num = 0;
    /// <summary>
    /// Cleared to 0 by battle_reset and at each round end; draw highlights names from
    /// s.an.chara_select instead.
    /// </summary>
    public int chara_select = 0;
    /// <summary>
    /// Battle phase: while 0 or 1 the menu runs and defeat or victory is checked, at 1 the queued
    /// actions play out, 2 is the loss script and 3 the win script.
    /// </summary>
    public int battlestart = 0;
    /// <summary>
    /// Indexes 0 to 2 are the party members and 3 is the enemy; battle_damage clamps every entry at
    /// 0.
    /// </summary>
    public int[] bchara_hp = new int[4];
    public int[] bchara_hp_max = new int[4];
    /// <summary>
    /// Action code per character, read each tick by run. The party uses 0 attack, 1 bomb, 2 hide, 3
    /// self-destruct, 4 cover, 5 guard, 6 jump, 9 landing and 7 group heal. The enemy uses 0, 11,
    /// 12, 13 and 14. No branch matches -1.
    /// </summary>
    public int[] bchara_act = new int[4];
    /// <summary>
    /// Effect-slot indices of the four battle sprites, returned by efc in battle_reset; every
    /// position, pose and damage-number lookup goes through these.
    /// </summary>
    public int[] bchara_num_memo = new int[4];
    /// <summary>
    /// World-map walker state. free[2] is the number of steps left (-1 when standing), free[5] is
    /// the total step count of the current leg, and free[7] drives the walk frames.
    /// </summary>
    public int[] free = new int[9];
    /// <summary>
    /// free2[0] and free2[1] hold the walker's position, free2[3] the heading from m.search and
    /// free2[4] the leg length.
    /// </summary>
    public float[] free2 = new float[9];
    /// <summary>
    /// Fade level from 0 to 255, given to g.setClear on the option, key-config and title screens.
    /// run moves it by 255/42 = 6 per tick in the direction of clear_up, so going from 255 to 0
    /// takes 43 ticks.
    /// </summary>
    public int clear_per = 0;
    public int clear_up = 0;
    public string[] bchara_name = new string[4];

    /// <summary>
    /// Index of the map point the walker stands on, or is walking toward, since it changes when a
    /// step starts.
    /// </summary>
    public int movepoint = 0;
    /// <summary>
    /// Sixteen x,y pairs. Only indexes 1 to 11 are filled by init, and an x of 0 marks an empty
    /// slot for both walking and drawing.
    /// </summary>
    public int[][] worldmovepoint = new int[16][];
    /// <summary>
    /// Last direction chosen on the map: 1 forward, -1 back, 0 none yet. A value of -1 also makes
    /// draw call g.turn around the walker.
    /// </summary>
    public int go_flag = 0;
    /// <summary>
    /// Text of the battle banner. It is drawn while battle_mes_tm is 0 or more, and run lowers that
    /// timer by one per battle tick until it reaches -1.
    /// </summary>
    string battle_mes_str = "";
    int battle_mes_tm = 0;
    /// <summary>
    /// Fade timer for the newest map marker. Once it is 1 or more, run adds 4 per tick up to 735,
    /// and draw maps 480 to 735 onto alpha 0 to 255.
    /// </summary>
    public int appear_tm = 0;

    Misc m;
    MainCanvas g;
    ImageSave im;
    Summary s;
    Input input;

    /// <summary>
    /// Only stores the references; nothing here checks them, so a null would fail at first use in
    /// init, run or draw.
    /// </summary>
    public void set(Misc m, MainCanvas g, ImageSave im, Input input, Summary s)
    {
        this.m = m;
        this.g = g;
        this.im = im;
        this.s = s;
        this.input = input;
    }

    /// <summary>
    /// Resets the counters and fades, builds the mode's menu and the battle if needed, then
    /// rebuilds the world-map points. s.gametype must already hold the new mode.
    /// </summary>
    public void init()
    {
        tm = 0;
        btm = 0;
        bchara_turn_num = 0;

        for (int cnt = 0; cnt < 9; cnt++)
        {
            free[cnt] = 0;
            free2[cnt] = 0;
        }
        // Starts fully opaque with no fade running.
        clear_per = 255;
        clear_up = 0;
        reset();

        // battle_reset blanks every name and sets every action to 0, so these assignments must
        // come after it. They give the opening round its preset actions: member 0 hides, member 1
        // self-destructs, member 2 jumps and the enemy attacks.
        if (s.gametype == s.BATTLE)
        {
            battle_reset();
            bchara_name[0] = "エリィ";
            bchara_name[1] = "ヘルパー1";
            bchara_name[2] = "ヘルパー2";
            bchara_name[3] = "アーティ";
            bchara_act[0] = 2;
            bchara_act[1] = 3;
            bchara_act[2] = 6;
            bchara_act[3] = 0;
        }

        // Index 0 is never given a point, so the walker starts on the first filled entry.
        movepoint = 1;
        for (int cnt = 0; cnt < 16; cnt++)
        {
            // Every pair is reallocated and zeroed, so points from an earlier init are dropped
            // before mapset fills them again.
            worldmovepoint[cnt] = new int[2];
            worldmovepoint[cnt][0] = 0;
            worldmovepoint[cnt][1] = 0;
        }

        // Eleven points at indexes 1 to 11; entries 12 to 15 stay at 0 and act as the end of the
        // path.
        mapset(1, 120, 380);
        mapset(2, 370, 300);
        mapset(3, 520, 360);
        mapset(4, 770, 360);
        mapset(5, 780, 220);
        mapset(6, 800, 120);
        mapset(7, 1040, 70);
        mapset(8, 1270, 240);
        mapset(9, 1300, 120);
        mapset(10, 1500, 100);
        mapset(11, 1520, 20);
        go_flag = 0;

        appear_tm = 0;
    }

    /// <summary>
    /// Rebuilds the menu for option, key config or title. In any other mode the current menu is
    /// left untouched.
    /// </summary>
    public void reset()
    {
        if(s.gametype == s.OPTION)
        {
            s.meg.init();
            s.meg.mec(90, 110, s.meg.OPTIONMENU, 0);
        }
        if(s.gametype == s.KEYCONFIG)
        {
            s.meg.init();
            s.meg.mec(60, 110, s.meg.KEYCONFIGMENU, 0);
        }
        if (s.gametype == s.TITLE)
        {
            s.meg.init();
            s.meg.mec(160, 280, s.meg.TITLEMENU, 0);
        }
    }

    /// <summary>
    /// Sets up a fresh fight. Any active effect of the four battle-character types is switched off
    /// first, so a second call does not leave extra sprites. New sprites are then made, and their
    /// slots are kept in bchara_num_memo.
    /// </summary>
    public void battle_reset()
    {
        battle_mes_str = "";
        battle_mes_tm = 0;
        battlestart = 0;
        bturn = 0;
        chara_select = 0;

        for (int cnt = 0; cnt < s.efg.effect_max; cnt++)
        {
            if (s.efg.ef[cnt].on != 0)
            {
                if (s.efg.ef[cnt].type == s.efg.BattleChara1 || s.efg.ef[cnt].type == s.efg.BattleChara2
                 || s.efg.ef[cnt].type == s.efg.BattleChara3 || s.efg.ef[cnt].type == s.efg.BattleChara4)
                {
                    s.efg.ef[cnt].on = 0;
                }
            }
        }
        int xx = 510;
        int yy = 80;
        int yy_t = 160;
        int cnt2 = 0;


        // Party sprites land at x 510 and y 160, 240 and 320 (160 plus 80 times the row). The
        // enemy sits mirrored at x 640 − 510 = 130 on the middle row, y 240.
        cnt2 = 0;
        bchara_num_memo[0] = s.efg.efc(xx, yy_t + yy * cnt2, s.efg.BattleChara1, 0);
        cnt2 = 1;
        bchara_num_memo[1] = s.efg.efc(xx, yy_t + yy * cnt2, s.efg.BattleChara2, 0);
        cnt2 = 2;
        bchara_num_memo[2] = s.efg.efc(xx, yy_t + yy * cnt2, s.efg.BattleChara3, 0);
        cnt2 = 1;
        bchara_num_memo[3] = s.efg.efc(640 - xx, yy_t + yy * cnt2, s.efg.BattleChara4, 0);

        // Starting HP is 1, 1024, 2048 and 6650. The loop below copies these into the maxima, so
        // the max bars begin full.
        bchara_hp[0] = 1;
        bchara_hp[1] = 1024;
        bchara_hp[2] = 2048;
        bchara_hp[3] = 6650;
        
        for (int cnt = 0; cnt <= 3; cnt++)
        {
            bchara_hp_max[cnt] = bchara_hp[cnt];
            bchara_act[cnt] = 0;
            bchara_name[cnt] = "";
        }
        // The menu is rebuilt with the battle list at (260, 360), inside the text panel that draw
        // paints from y 360.
        s.meg.init();
        s.meg.mec(260, 360, s.meg.BATTLEMENU, 0);

        s.efg.efc(0, 0, s.efg.FADE_IN, 72);
        // The opening banner stays up for 240 ticks, longer than the 100 used for action messages.
        battle_mes("５ターン以内に 倒せ！", 240);
        input.wait(60);
    }

    /// <summary>
    /// Writes x,y for one point with no bounds check, so num must be 0 to 15.
    /// </summary>
    void mapset(int num, int x, int y)
    {
        worldmovepoint[num][0] = x;
        worldmovepoint[num][1] = y;
    }

    /// <summary>
    /// Advances the current mode by one tick: effects first, then the battle script, then the menu
    /// or screen script, then the fade, and tm last.
    /// </summary>
    public void run()
    {
        // The start menu steps its effects with run3; every other mode uses run.
        if (s.gametype != s.STARTMENU)
        {
            s.efg.run();
        }
        if (s.gametype == s.STARTMENU)
        {
            s.efg.run3();
        }

        if (s.gametype == s.BATTLE)
        {
            // The menu only takes input while the battle is live; the win and loss scripts leave
            // it frozen.
            if (battlestart <= 1)
            {
                s.meg.run();
            }

            // The defeat check comes before the victory check. If member 0 and the enemy both hit
            // 0 on the same tick, battlestart ends at 3, a win. Only member 0's HP decides a loss.
            if (battlestart == 0 || battlestart == 1)
            {
                if (bchara_hp[0] <= 0)
                {
                    battlestart = 2;
                    // tm restarts so the outcome script below times its steps from the moment the
                    // result is decided.
                    tm = 0;
                }
                if(bchara_hp[3] <= 0)
                {
                    battlestart = 3;
                    tm = 0;
                }
            }

            // Loss script: the banner appears at tick 40 and stays 360 ticks; at 120 a 48-tick
            // fade-out starts together with waitactSet.
            if (battlestart == 2)
            {
                if (tm == 40)
                {
                    battle_mes(bchara_name[0] + " は やられてしまった…", 360);
                }
                if (tm == 120)
                {
                    s.efg.efc(0, 0, s.efg.FADE_OUT, 48);
                    s.waitactSet(3, 66);
                }
            }
            if (battlestart == 3)
            {
                if (tm == 60)
                {
                    battle_mes("戦いに勝った！", 360);
                }
            }

            // bm_tm is how long, in ticks, each action banner stays on screen.
            if (battlestart == 1)
            {
                int bm_tm = 100;

                // At the first tick of a party turn, up to two dead members are skipped in a row.
                // Member 0 is alive whenever this runs, because a dead member 0 ends the battle
                // above. Example: turn 1 with members 1 and 2 both at 0 HP becomes 2 and then 3,
                // handing the tick to the enemy.
                if (btm == 0)
                {
                    int n = bchara_turn_num;
                    for (int cnt = 1; cnt <= 2; cnt++)
                    {
                        if (n >= 0 && n <= 2)
                        {
                            if (n == bchara_turn_num)
                            {
                                if (bchara_hp[n] <= 0)
                                {
                                    bchara_turn_num++;
                                    n = bchara_turn_num;
                                }
                            }
                        }
                    }
                }

                // One block per action code. After a block hands off, btm is -1, which no step
                // matches, so blocks further down this tick do nothing for the next actor; it
                // starts at btm 0 on the next tick.
                if (bchara_turn_num <= 2)
                {
                    if (bchara_act[bchara_turn_num] == 0)
                    {
                        if (btm == 0)
                        {
                            // The actor's sprite gets type2 1 and a cleared free[0]; the jump (6),
                            // landing (9) and enemy (10) states are set the same way.
                            s.efg.ef[bchara_num_memo[bchara_turn_num]].type2 = 1;
                            s.efg.ef[bchara_num_memo[bchara_turn_num]].free[0] = 0;
                            battle_mes(bchara_name[bchara_turn_num] + " の こうげき！", bm_tm);
                        }
                        if (btm == 40)
                        {
                            s.so.se_play(6);
                        }
                        if (btm == 40)
                        {
                            // Damage depends on the slot: member 0 hits for 1, member 1 for 300,
                            // member 2 for 600. battle_damage then adds its random amount to
                            // values from 100 up.
                            int dm = 1;
                            if (bchara_turn_num == 1)
                            {
                                dm = 300;
                            }
                            if (bchara_turn_num == 2)
                            {
                                dm = 600;
                            }
                            battle_damage(3, dm);
                        }
                        if (btm == 80)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // Bomb throw. The message, shockwave and thrown bomb always use member 0's
                    // name and sprite, whoever acts. Timeline: message at 0, shockwave at 5, bomb
                    // at 40, explosion on the enemy at 96, 800 damage at 120, hand-off at 150.
                    if (bchara_act[bchara_turn_num] == 1)
                    {
                        if (btm == 0)
                        {
                            battle_mes(bchara_name[0] + " の まほう？ ボム投げ！", bm_tm);
                        }
                        if (btm == 5)
                        {
                            s.so.se_play(7);
                            s.efg.efc((int)s.efg.ef[bchara_num_memo[0]].x, (int)s.efg.ef[bchara_num_memo[0]].y - 4, s.efg.SHOCKWAVE, 1);
                        }
                        if (btm == 40)
                        {
                            s.so.se_play(1);
                        }
                        if (btm == 40)
                        {
                            s.efg.efc((int)s.efg.ef[bchara_num_memo[0]].x, (int)s.efg.ef[bchara_num_memo[0]].y - 24 - 20, s.efg.BattleTHROWBOMB, 0);
                        }
                        if (btm == 96)
                        {
                            s.so.se_play(43);
                            s.efg.efc((int)s.efg.ef[bchara_num_memo[3]].x, (int)s.efg.ef[bchara_num_memo[3]].y - 8, s.efg.EXPLODE, 0);
                        }
                        if (btm == 120)
                        {
                            s.so.se_play(6);
                            battle_damage(3, 800);
                        }
                        if (btm == 150)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // Hiding only changes the sprite state. The action code 2 itself, held until
                    // round end, is what the enemy attacks test for member 0.
                    if (bchara_act[bchara_turn_num] == 2)
                    {
                        if (btm == 0)
                        {
                            battle_mes(bchara_name[0] + " は 隠れた！", bm_tm);
                        }
                        if (btm == 10)
                        {
                            s.efg.ef[bchara_num_memo[bchara_turn_num]].type2 = 2;
                        }
                        if (btm == 70)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // Self-destruct explodes on both the actor and the enemy. At tick 40 the actor
                    // takes its own HP plus 100, which the clamp in battle_damage turns into
                    // exactly 0. The enemy takes 1200 from member 1, 1600 from member 2 or 1 from
                    // member 0.
                    if (bchara_act[bchara_turn_num] == 3)
                    {
                        if (btm == 0)
                        {
                            battle_mes(bchara_name[bchara_turn_num] + " の 自爆！！！", bm_tm);
                        }
                        if (btm == 5)
                        {
                            s.so.se_play(43);
                            s.efg.efc((int)s.efg.ef[bchara_num_memo[bchara_turn_num]].x, (int)s.efg.ef[bchara_num_memo[bchara_turn_num]].y - 8, s.efg.EXPLODE, 0);
                            s.efg.efc((int)s.efg.ef[bchara_num_memo[3]].x, (int)s.efg.ef[bchara_num_memo[3]].y - 8, s.efg.EXPLODE, 0);
                        }
                        if (btm == 40)
                        {
                            s.so.se_play(6);
                            int dm = 1;
                            if (bchara_turn_num == 1)
                            {
                                dm = 1200;
                            }
                            if (bchara_turn_num == 2)
                            {
                                dm = 1600;
                            }
                            battle_damage(bchara_turn_num, bchara_hp[bchara_turn_num] + 100);
                            battle_damage(3, dm);
                        }
                        if (btm == 80)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // Cover shows only a message here. Its effect is in the enemy branches, which
                    // test bchara_act[1] == 4 and double the damage to member 1.
                    if (bchara_act[bchara_turn_num] == 4)
                    {
                        if (btm == 0)
                        {
                            battle_mes(bchara_name[bchara_turn_num] + " は 味方をかばっている", bm_tm);
                        }
                        if (btm == 90)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // Guard shows only a message; battle_damage halves damage taken while the
                    // action code is 5.
                    if (bchara_act[bchara_turn_num] == 5)
                    {
                        if (btm == 0)
                        {
                            battle_mes(bchara_name[bchara_turn_num] + " は 身を固めている", bm_tm);
                        }
                        if (btm == 90)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // The jump turns the action into 9 at tick 90. The round-end reset keeps
                    // member 2's 9, so the landing branch plays on that member's next turn. Until
                    // then the enemy's single and area attacks pass over member 2.
                    if (bchara_act[bchara_turn_num] == 6)
                    {
                        if (btm == 0)
                        {
                            battle_mes(bchara_name[bchara_turn_num] + " の ジャンプ！", bm_tm);
                        }
                        if (btm == 10)
                        {
                            s.efg.ef[bchara_num_memo[bchara_turn_num]].type2 = 6;
                            s.efg.ef[bchara_num_memo[bchara_turn_num]].free[0] = 0;
                        }
                        if (btm == 10 + 80)
                        {
                            bchara_act[bchara_turn_num] = 9;
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // Landing has no message. The sprite switches at tick 10 and the enemy takes
                    // 800 at 40. Setting the code to -1 at 120 lets the round end clear it back to
                    // 0.
                    if (bchara_act[bchara_turn_num] == 9)
                    {
                        if (btm == 10)
                        {
                            s.efg.ef[bchara_num_memo[bchara_turn_num]].type2 = 9;
                            s.efg.ef[bchara_num_memo[bchara_turn_num]].free[0] = 0;
                        }
                        if (btm == 40)
                        {
                            int dm = 800;
                            battle_damage(3, dm);
                        }
                        if (btm == 40 + 80)
                        {
                            bchara_act[bchara_turn_num] = -1;
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // At tick 20 every party member, including one at 0 HP, gains its own maximum
                    // and is clamped to it. The number sprite is shifted left by 4 px per digit to
                    // centre it; 2048 has 4 digits, so it moves 16 px.
                    if (bchara_act[bchara_turn_num] == 7)
                    {
                        if (btm == 0)
                        {
                            battle_mes(bchara_name[bchara_turn_num] + " の 全体回復！", bm_tm);
                        }
                        if (btm == 20)
                        {
                            s.so.se_play(84);
                            for (int cnt = 0; cnt <= 2; cnt++)
                            {
                                int hp = bchara_hp_max[cnt];
                                int n = m.strlength(hp + "");
                                s.efg.back();
                                int ef_num = s.efg.efc((int)((s.efg.ef[bchara_num_memo[cnt]].x) - ((n * 8) / 2)), (int)s.efg.ef[bchara_num_memo[cnt]].y - 8, s.efg.GETDAMAGE, 1);
                                s.efg.ef[ef_num].free[0] = hp;
                                bchara_hp[cnt] += hp;
                                if (bchara_hp[cnt] >= bchara_hp_max[cnt])
                                {
                                    bchara_hp[cnt] = bchara_hp_max[cnt];
                                }
                            }
                        }
                        if (btm == 20 + 70)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                }
                if (bchara_turn_num == 3)
                {
                    // Enemy attack target: member 0 by default. It switches to member 1 if member
                    // 0 hides or member 1 covers, to member 2 if member 1 is down, and to 3
                    // (nobody) if member 2 is airborne or down. Example: member 0 hiding, member 1
                    // at 0 HP and member 2 in the air gives target 3, so the no-target banner
                    // shows instead of 1200 damage.
                    if (bchara_act[3] == 0)
                    {
                        if (btm == 0)
                        {
                            s.efg.ef[bchara_num_memo[bchara_turn_num]].type2 = 10;
                            s.efg.ef[bchara_num_memo[bchara_turn_num]].free[0] = 0;
                            battle_mes(bchara_name[bchara_turn_num] + " の こうげき！", bm_tm);
                        }
                        if (btm == 40)
                        {
                            int  target = 0;
                            if (bchara_act[0] == 2 || bchara_act[1] == 4)
                            {
                                target = 1;
                            }
                            if (bchara_hp[1] <= 0 && target == 1)
                            {
                                target = 2;
                            }
                            if (bchara_act[2] == 9 || bchara_hp[2] <= 0)
                            {
                                if (target == 2)
                                {
                                    target = 3;
                                }
                            }
                            if (target != 3)
                            {
                                battle_damage(target, 1200);
                                s.so.se_play(6);
                            }
                            else
                            {
                                battle_mes(bchara_name[3] + " の 狙う敵がいない！", bm_tm);
                            }
                        }
                        if (btm == 80)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // Charging plays a banner and a sound only; the HP values are untouched.
                    if (bchara_act[3] == 11)
                    {
                        if (btm == 0)
                        {
                            battle_mes(bchara_name[bchara_turn_num] + " は 魔力を ためている", bm_tm);
                            s.so.se_play(51);
                        }
                        if (btm == 90)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // Area blast. Explosions appear at tick 40 only over party sprites whose y is
                    // 100 or more, and the damage pass follows at tick 80. The 120-tick banner
                    // outlasts the usual 100.
                    if (bchara_act[3] == 12)
                    {
                        if (btm == 0)
                        {
                            battle_mes(bchara_name[bchara_turn_num] + " の フェムト・フレア！", 120);
                        }
                        if (btm == 5)
                        {
                            s.so.se_play(7);
                            s.efg.efc((int)s.efg.ef[bchara_num_memo[3]].x, (int)s.efg.ef[bchara_num_memo[3]].y - 4, s.efg.SHOCKWAVE, 1);
                        }
                        if (btm == 30)
                        {
                            g.swing_set(1, 12, 60);
                        }
                        if (btm == 40)
                        {
                            s.so.se_play(50);
                            for (int cnt = 0; cnt <= 2; cnt++)
                            {
                                if(s.efg.ef[bchara_num_memo[cnt]].y >= 100)
                                {
                                    s.efg.efc((int)s.efg.ef[bchara_num_memo[cnt]].x, (int)s.efg.ef[bchara_num_memo[cnt]].y - 8, s.efg.EXPLODE, 0);
                                }
                            }
                        }
                        if (btm == 80)
                        {
                            s.so.se_play(6);
                            if (bchara_act[1] == 4 && bchara_hp[1] >= 1)
                            {
                                battle_mes(bchara_name[1] + " は 味方をかばった！", bm_tm);
                            }
                        }
                        // Member 0 is spared while hiding or while a living member 1 covers.
                        // Member 2 is spared while airborne, or when member 1 covers and member 0
                        // hides. Anyone at 0 HP is skipped. A living, covering member 1 takes 4096
                        // × 2 = 8192, which still gets the random amount added.
                        if (btm == 80)
                        {
                            for (int cnt = 0; cnt <= 2; cnt++)
                            {
                                int ok = 1;
                                if (cnt == 0)
                                {
                                    if (bchara_act[cnt] == 2 || (bchara_act[1] == 4 && bchara_hp[1] >= 1))
                                    {
                                        ok = 0;
                                    }
                                }
                                if (cnt == 2)
                                {
                                    if (bchara_act[cnt] == 9 || (bchara_act[1] == 4 && bchara_act[0] == 2))
                                    {
                                        ok = 0;
                                    }
                                }
                                if (bchara_hp[cnt] <= 0)
                                {
                                    ok = 0;
                                }
                                if (ok == 1)
                                {
                                    int flag = 1;
                                    if (cnt == 1 && bchara_act[1] == 4 && bchara_hp[1] >= 1)
                                    {
                                        flag = 2;
                                    }
                                    battle_damage(cnt, 4096 * flag);
                                }
                            }
                        }
                        if (btm == 120)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // Same timeline and sparing rules as the blast above, with a full-screen spark
                    // effect on layer 1 and a base of 1000; a covering member 1 takes 2000.
                    if (bchara_act[3] == 13)
                    {
                        if (btm == 0)
                        {
                            battle_mes(bchara_name[bchara_turn_num] + " の １０万ミリボルト！", 100);
                        }
                        if (btm == 5)
                        {
                            s.so.se_play(7);
                            s.efg.efc((int)s.efg.ef[bchara_num_memo[3]].x, (int)s.efg.ef[bchara_num_memo[3]].y - 4, s.efg.SHOCKWAVE, 1);
                        }
                        if (btm == 40)
                        {
                            s.so.se_play(52);
                            int cnt = s.efg.efc(0, 0, s.efg.BattleSPARK, 0);
                            s.efg.ef[cnt].layer = 1;
                        }
                        if (btm == 80)
                        {
                            s.so.se_play(6);
                            if (bchara_act[1] == 4 && bchara_hp[1] >= 1)
                            {
                                battle_mes(bchara_name[1] + " は 味方をかばった！", bm_tm);
                            }
                        }
                        if (btm == 80)
                        {
                            for (int cnt = 0; cnt <= 2; cnt++)
                            {
                                int ok = 1;
                                if (cnt == 0)
                                {
                                    if (bchara_act[cnt] == 2 || (bchara_act[1] == 4 && bchara_hp[1] >= 1))
                                    {
                                        ok = 0;
                                    }
                                }
                                if (cnt == 2)
                                {
                                    if (bchara_act[cnt] == 9 || (bchara_act[1] == 4 && bchara_act[0] == 2))
                                    {
                                        ok = 0;
                                    }
                                }
                                if (bchara_hp[cnt] <= 0)
                                {
                                    ok = 0;
                                }
                                if (ok == 1)
                                {
                                    int flag = 1;
                                    if (cnt == 1 && bchara_act[1] == 4 && bchara_hp[1] >= 1)
                                    {
                                        flag = 2;
                                    }
                                    battle_damage(cnt, 1000 * flag);
                                }
                            }
                        }
                        if (btm == 120)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                    // Ultimate attack. From tick 60 to 160 a laser effect spawns every 4 ticks, 26
                    // in all. The inner loop runs once, for cnt 0 only, because stepping by 180
                    // leaves the range. The turn is handed off only at tick 1120.
                    if (bchara_act[3] == 14)
                    {
                        if (btm == 0)
                        {
                            battle_mes(bchara_name[bchara_turn_num] + " の 究極奥義！！", bm_tm);
                        }
                        if (btm == 5)
                        {
                            g.swing_set(1, 8, 60);
                        }
                        if (btm == 15)
                        {
                            s.so.se_play(7);
                            s.efg.efc((int)s.efg.ef[bchara_num_memo[3]].x, (int)s.efg.ef[bchara_num_memo[3]].y - 4, s.efg.SHOCKWAVE, 1);
                        }
                        if (btm >= 60 && btm <= 160 && btm % 4 == 0)
                        {
                            s.so.se_play(82);
                            s.so.se_wait(82, 0);
                            for (int cnt = 0; cnt <= 0; cnt += 180)
                            {
                                int goal_h = (int)m.sin_r(30, btm * 6 + cnt);
                                int num = s.efg.efc((int)s.efg.ef[bchara_num_memo[3]].x + 50, (int)s.efg.ef[bchara_num_memo[3]].y - 4, s.efg.BattleLASER, 0);
                                s.efg.ef[num].free2[1] = goal_h;
                                s.efg.ef[num].layer = 1;

                            }
                        }
                        // 9999 to every living member, with no hide, cover or jump checks. 9999
                        // lies outside the random range and stays exact, but a guarding member
                        // takes 9999 / 2 = 4999 plus the random amount.
                        if (btm == 190)
                        {
                            s.so.se_play(6);
                            for (int cnt = 0; cnt <= 2; cnt++)
                            {
                                int ok = 1;
                                if (bchara_hp[cnt] <= 0)
                                {
                                    ok = 0;
                                }
                                if (ok == 1)
                                {
                                    battle_damage(cnt, 9999);
                                }
                            }
                        }
                        if (btm == 1120)
                        {
                            btm = -1;
                            bchara_turn_num++;
                        }
                    }
                }


                // Twenty ticks after the enemy finishes, control returns to the menu for the next
                // round. The actions of members 0 and 1 go back to attack, member 2 keeps 9 for a
                // pending landing, and the enemy's code is not touched. All four sprites get type2
                // -1.
                if (bchara_turn_num == 4)
                {
                    if (btm >= 20)
                    {
                        bchara_turn_num = 0;
                        btm = -1;
                        chara_select = 0;
                        bturn++;
                        battlestart = 0;
                        bchara_act[0] = 0;
                        bchara_act[1] = 0;
                        if (bchara_act[2] != 9)
                        {
                            bchara_act[2] = 0;
                        }
                        for (int cnt = 0; cnt <= 3; cnt++)
                        {
                            s.efg.ef[bchara_num_memo[cnt]].type2 = -1;
                        }
                    }
                }
                // btm only advances while actions are playing, so it stays put during menu
                // selection and the outcome scripts.
                btm++;
            }

            // The banner timer runs in every battle phase and stops at -1, which hides the banner.
            if (battle_mes_tm >= 0)
            {
                battle_mes_tm--;
            }
        }
        // Outside battle the menu runs every tick, after the mode's effects.
        if(s.gametype != s.BATTLE)
        {
            s.meg.run();
        }

        // The option and key-config screens need only their menu, which already ran above, so they
        // skip these scripts.
        if (s.gametype != s.OPTION && s.gametype != s.KEYCONFIG)
        {
            // Logo script: setup and a 60-tick fade-in at tick 0, a sound at 45, a fade-out at 180
            // and the switch at 240. Between ticks 45 and 178, either checked input jumps tm to
            // 179, so the fade-out fires on the next tick.
            if (s.gametype == s.LOGO)
            {
                if (tm == 0)
                {
                    s.decision_draw = 0;
                    s.muteki_flag = 0;
                    s.bgm_play = 1;
                    s.se_play  = 1;
                    s.efg.efc(0, 0, s.efg.FADE_IN, 60);
                }
                if(tm == 180)
                {
                    s.efg.efc(0, 0, s.efg.FADE_OUT, 60);
                }
                if(tm == 45)
                {
                    s.so.se_play(84);
                }
                if (tm >= 45 && tm <= 178)
                {
                    if(input.rinput(1, 5) != 0 || input.rinput(1, 4) != 0)
                    {
                        tm = 179;
                    }
                }
                if(tm >= 240)
                {
                    // tm becomes 0 after the increment, so TITLEPUSH's tick-0 setup runs on its
                    // first tick.
                    tm = -1;
                    s.gametype = s.TITLEPUSH;
                    s.meg.init();
                    s.an.reset();
                }
            }
            else if(s.gametype == s.TITLEPUSH)
            {
                // Tick-0 setup of the push-key screen: it resets the save and camera values,
                // starts stage 99 with autoplay and a fading-in background, and begins music track
                // 8 in slot 0.
                if (tm == 0)
                {
                    s.save_x = 0;
                    s.save_y = 0;
                    s.save_flag = 0;
                    s.wrap_x = 0;
                    s.cam.x = 320;
                    s.stage = 99;
                    s.floor = 0;
                    s.st.stagestart();
                    int x = s.efg.efc(0, 0, s.efg.FADE_IN, 80);
                    s.efg.ef[x].free[2] = 10;
                    s.pl.autoplay = 1;
                    s.so.bgm_load2(8, 0);
                    s.so.bgm_wait_play2(0, 60);
                }
                // For the first 1800 ticks, any of inputs 0 to 12 opens the title; after that this
                // screen reads no input.
                if (tm <= 1800)
                {
                    for (int cnt = 0; cnt <= 12; cnt++)
                    {
                        if(input.rinput(1, cnt) != 0)
                        {
                            s.gametype = s.TITLE;
                            s.meg.init();
                            s.an.reset();
                            input.wait(20);
                            s.so.se_play(80);
                            break;
                        }
                    }
                }
            }
            else if(s.gametype == s.TITLE)
            {

            }
            else if (s.gametype == s.WORLDMAP)
            {
                // The walker is placed on its current point and marked as standing: free[2] and
                // free[5] at -1, with zero heading and length.
                if (tm == 0)//initialize
                {
                    s.cam.x = 0;
                    free2[0] = worldmovepoint[movepoint][0];
                    free2[1] = worldmovepoint[movepoint][1];
                    free[2] = -1;
                    free[5] = -1;
                    free2[3] = 0;
                    free2[4] = 0;
                }

                if(tm == 1)
                {
                    s.so.bgm_stop();
                    // Music 7 is loaded into slot 0 only if that slot does not already hold it,
                    // then played.
                    int slot = 0, load_num = 7;
                    if(s.so.load_num[slot] != load_num)
                    {
                        s.so.bgm_load2(load_num, slot);
                    }
                    s.so.bgm_wait_play2(slot, 60);
                }

                // Direction and confirm input are read only while standing. Confirming is ignored
                // at point 10, and otherwise starts a 60-tick fade-out, an input wait and a volume
                // change.
                if (free[2] < 0)
                {
                    if (input.rinput(0, 0) != 0)
                    {
                        go_flag = 1;
                    }
                    if (input.rinput(0, 2) != 0)
                    {
                        go_flag = -1;
                    }

                    if (input.rinput(1, 4) != 0 && movepoint != 10)
                    {
                        s.waitactSet(11, 60);
                        s.efg.efc(0, 0, s.efg.FADE_OUT, 60);
                        input.wait(80);
                        s.so.bgm_chvol(-1, 0, 59);
                    }
                }
                // A step is taken only by a standing walker while its direction is held, and only if
                // the target index stays inside the array, is no more than one past the highest
                // cleared stage, and has a map point. go_flag stays set for the facing alone.
                if (go_flag != 0 && free[2] < 0 && input.rinput(0, go_flag > 0 ? 0 : 2) != 0 && movepoint >= 0 && movepoint < 15 && s.clear_stage + 1 >= movepoint + go_flag && worldmovepoint[movepoint + go_flag][0] != 0)
                {
                    // The leg is cut into whole steps of about 6 px. A length of 262.5 gives
                    // (int)(262.5 / 6) = 43 steps, and free[5] keeps that 43 so each step covers
                    // the full length divided by 43. movepoint already names the destination while
                    // walking.
                    float speed = 6;
                    float len = m.length(free2[0], free2[1], worldmovepoint[movepoint + go_flag][0], worldmovepoint[movepoint + go_flag][1]);
                    free2[3] = m.search(free2[0], free2[1], worldmovepoint[movepoint + go_flag][0], worldmovepoint[movepoint + go_flag][1]);
                    free[2] = (int)(len / speed);
                    free[5] = free[2];
                    free2[4] = len;

                    movepoint += go_flag;
                }

                // Because the step count is truncated, the summed moves fall a little short, so
                // the last tick (free[2] == 0) snaps exactly onto the point. A leg under 6 px gets
                // 0 steps, skips the division and snaps at once.
                if (free[2] >= 0)
                {
                    if (free[2] >= 0 + 1)
                    {
                        free2[0] += m.cos_r(free2[4], free2[3]) / free[5];
                        free2[1] += m.sin_r(free2[4], free2[3]) / free[5];
                    }
                    if (free[2] == 0)
                    {
                        free2[0] = worldmovepoint[movepoint][0];
                        free2[1] = worldmovepoint[movepoint][1];
                    }
                    free[2]--;
                    free[7]++;
                }
                else
                {
                    free[7] = 0;
                }

                // The sound fires when the timer is 541 or 542. Since the timer jumps by 4, it
                // lands in that 2-wide window at most once.
                if (appear_tm >= 1)
                {
                    int speed = 4;
                    appear_tm += speed;
                    int chk = 480 / 60 * 60;
                    if (appear_tm > 255 + chk)
                    {
                        appear_tm = 255 + chk;
                    }
                    if (appear_tm > chk + 60 && appear_tm < chk + 60 + 3)
                    {
                        s.so.se_play(49);
                    }
                }

                // When s.trial is 0, the camera keeps the walker at screen x 280, where screen x
                // is the map x minus cam.x plus half of s.dw. It moves right by any excess, but
                // moves left only while cam.x is above 320.
                if(s.trial == 0)
                {
                    int xx = (int)free2[0];
                    int x = 280;
                    if(xx - s.cam.x + s.dw / 2 > x)
                    {
                        float plus = xx - s.cam.x + s.dw / 2 - x;
                        s.cam.x += plus;
                        s.cam.inversion = 1;
                    }
                    if (xx - s.cam.x + s.dw / 2 < x)
                    {
                        if (s.cam.x > 320)
                        {
                            float plus = xx - s.cam.x + s.dw / 2 - x;
                            s.cam.x += plus;
                            s.cam.inversion = -1;
                        }
                    }
                }
                // cam.x is then clamped to 320 to 1280 (512 × 5 / 2). The upper clamp runs first.
                int x2 = 512 * 5 / 2;
                if(s.cam.x > x2)
                {
                    s.cam.x = x2;
                }
                if (s.cam.x < 320)
                {
                    s.cam.x = 320;
                }
            }
            else if (s.gametype == s.STAFFROLE)
            {
                // The credits effect starts at y 560 on layer 1, with music track 1 in slot 0.
                if (tm == 0)
                {
                    int n = s.efg.efc(0, 560, s.efg.STAFFROLE, 0);
                    s.efg.ef[n].layer = 1;
                    s.so.bgm_load2(1, 0);
                    s.so.bgm_wait_play2(0, 60);
                }
                // Inputs 5 or 7 skip ahead to tick 3900. If they are still held in the check just
                // below, tm becomes 3999, so the fade-out at 4000 starts on the next tick.
                // Otherwise tm passes 3900 once, and the volume change there runs a single time.
                if (tm < 3900)
                {
                    if (input.rinput(0, 5) != 0 || input.rinput(0, 7) != 0)
                    {
                        tm = 3900;
                    }
                }
                if (tm == 3900)
                {
                    s.so.bgm_chvol(-1, 0, 100);
                    if (input.rinput(0, 5) != 0 || input.rinput(0, 7) != 0)
                    {
                        tm = 3999;
                    }
                }
                if (tm == 4000)
                {
                    s.efg.efc(0, 0, s.efg.FADE_OUT, 100);
                    s.waitactSet(14, 100);
                }
            }
            else if (s.gametype == s.CLEARLOGO || s.gametype == s.TRIALCLEARLOGO)
            {
                // From tick 100 on, any of inputs 4 to 7 starts a 100-tick fade-out and
                // waitactSet, and input is held for 101 ticks so the press is not read again.
                if (tm >= 100)
                {
                    for (int cnt = 4; cnt <= 7; cnt++)
                    {
                        if(input.rinput(0, cnt) != 0)
                        {
                            s.efg.efc(0, 0, s.efg.FADE_OUT, 100);
                            s.waitactSet(15, 100);
                            input.wait(100 + 1);
                            break;
                        }
                    }
                }
            }
            else if (s.gametype == s.STARTMENU)
            {
                // The start menu builds its menu at tick 0 rather than in reset.
                if (tm == 0)
                {
                    s.meg.init();
                    s.meg.mec(120, 160, s.meg.STARTMENU, 0);
                }
            }
        }

        // clear_per moves by 6 per tick in the direction of clear_up and is clamped to 0 to 255.
        if (clear_up == 1)
        {
            clear_per += 255 / 42;
        }
        if (clear_up == -1)
        {
            clear_per -= 255 / 42;
        }

        if (clear_per > 255)
        {
            clear_per = 255;
        }
        if (clear_per < 0)
        {
            clear_per = 0;
        }

        tm++;
    }

    /// <summary>
    /// The tm parameter hides the field of the same name, so this sets only the banner duration,
    /// not the mode counter.
    /// </summary>
    public void battle_mes(string str, int tm)
    {
        battle_mes_str = str;
        battle_mes_tm = tm;
    }

    /// <summary>
    /// Applies damage to one character and spawns its number: the target sprite's free[1] is set to
    /// 18, guard (code 5) halves the damage, and the result is shown and subtracted.
    /// </summary>
    public void battle_damage(int chara,int damage)
    {
        s.efg.ef[bchara_num_memo[chara]].free[1] = 18;

        if (bchara_act[chara] == 5)
        {
            damage = damage / 2;
        }

        // Values of 1 and 9999 skip the random addition and stay exact. Halving comes first, so
        // guarded 1200 becomes 600 plus the random amount.
        if (damage >= 100 && damage <= 9998)
        {
            damage += m.rand2(4);
        }

        // The number sprite is centred over the target by shifting it 4 px per digit. It shows the
        // full damage even when HP is clamped at 0.
        int n = m.strlength(damage + "");
        s.efg.back();
        int ef_num = s.efg.efc((int)((s.efg.ef[bchara_num_memo[chara]].x) - ((n * 8) / 2)), (int)s.efg.ef[bchara_num_memo[chara]].y - 8, s.efg.GETDAMAGE, 0);
        s.efg.ef[ef_num].free[0] = damage;

        bchara_hp[chara] -= damage;
        if (bchara_hp[chara] < 0)
        {
            bchara_hp[chara] = 0;
        }
    }

    /// <summary>
    /// Paints the current mode. The background comes first, then effects, then mode overlays and
    /// the battle panel, and last efg.draw2, which sits above everything.
    /// </summary>
    public void draw()
    {
        // Modes that lack a full-screen image get a black clear here.
        if (s.gametype != s.BATTLE && s.gametype != s.TITLE && s.gametype != s.TITLEPUSH && s.gametype != s.CLEARLOGO && s.gametype != s.TRIALCLEARLOGO && s.gametype != s.STARTMENU)
        {
            g.sc(0);
            g.drawRect(0, 0, 640, 480);
        }


        if(s.gametype == s.BATTLE)
        {
            g.drawImage2(im.img[0][18][0], 0, 0);
        }

        
        if(s.gametype != s.TITLEPUSH && s.gametype != s.LOGO)
        {
            s.efg.draw();
        }

        // Battle panel: a black box from y 360 to the bottom with a white outline. Rows are 27 px
        // apart from y 376, with party names at x 420 and the enemy on the left.
        if(s.gametype == s.BATTLE)
        {
            g.sc(0);
            g.drawRect(0,360,640,120);

            g.sc(255);
            g.drawRect(0,360,640,120,0,0);

            int yy = 360 + 16;
            int xx = 27;
            int cnt = 0;
            int money_x = 420;

            cnt = 0;
            g.str2(bchara_name[0],money_x, yy + cnt * xx);
            cnt = 1;
            g.str2(bchara_name[1], money_x, yy + cnt * xx);
            cnt = 2;
            g.str2(bchara_name[2], money_x, yy + cnt * xx);

            // The highlighted party name is drawn again in yellow over its white copy.
            g.sc(255, 255, 120);
            if (s.an.chara_select == 0)
            {
                cnt = 0;
                g.str2(bchara_name[cnt], money_x, yy + cnt * xx);
            }
            if (s.an.chara_select == 1)
            {
                cnt = 1;
                g.str2(bchara_name[cnt], money_x, yy + cnt * xx);
            }
            if (s.an.chara_select == 2)
            {
                cnt = 2;
                g.str2(bchara_name[cnt], money_x, yy + cnt * xx);
            }

            g.sc(255);
            // After 30 ticks an arrow marks the selected member at y 100 + 80 × index, 60 px above
            // that member's sprite row.
            if(s.an.chara_select >= 0 && s.an.chara_select <= 2 && tm >= 30)
            {
                g.str2("↓", 502, 100 + s.an.chara_select * 80);
            }


            // HP and max values are padded to 4 characters by m.add_space_str, so the slashes line
            // up at x 568.
            int hp_x = 88 - 2;
            cnt = 0;
            g.str2("HP " + m.add_space_str(bchara_hp[cnt] + "", 4), money_x + hp_x, yy + cnt * xx);
            cnt = 1;
            g.str2("HP " + m.add_space_str(bchara_hp[cnt] + "", 4), money_x + hp_x, yy + cnt * xx);
            cnt = 2;
            g.str2("HP " + m.add_space_str(bchara_hp[cnt] + "", 4), money_x + hp_x, yy + cnt * xx);

            int slash_x = 148;
            cnt = 0;
            g.str2(" / " + m.add_space_str(bchara_hp_max[cnt] + "", 4), money_x + slash_x, yy + cnt * xx);
            cnt = 1;
            g.str2(" / " + m.add_space_str(bchara_hp_max[cnt] + "", 4), money_x + slash_x, yy + cnt * xx);
            cnt = 2;
            g.str2(" / " + m.add_space_str(bchara_hp_max[cnt] + "", 4), money_x + slash_x, yy + cnt * xx);

            cnt = 0;
            g.str2(bchara_name[3], 20, yy + cnt * xx);
            cnt = 1;
            g.str2("  HP " + m.add_space_str(bchara_hp[3] + "", 4) + " / " + m.add_space_str(bchara_hp_max[3] + "", 4), 20, yy + cnt * xx);
            cnt = 3;
            g.str2("残り " + (5 - bturn) + " ターン", 20, yy + cnt * xx);

            s.meg.draw();

            // The banner box sits near the top. The text is shifted left by 12 per unit of
            // m.strlength, so longer messages start further left around x 320.
            if(battle_mes_tm >= 0)
            {
                int xs = 480;
                g.sc(30);
                g.drawRect(320, 30, xs, 40, 1, 1);
                g.sc(255);
                g.drawRect(320, 30, xs, 40, 1, 0);

                g.setfont(4);
                g.str(battle_mes_str, 320 - m.strlength(battle_mes_str) * 12, 18);
                g.setfont(0);
            }
        }
        // Layered pass for the menu-like modes, layers 4 down to 1. Within each layer, earth
        // objects with priority -1 come before those with priority 0, then effects, then blocks,
        // then enemies not held by the player. The staff roll skips the background and earth
        // objects, and the start menu adds the player on layer 2.
        if (s.gametype == s.OPTION || s.gametype == s.KEYCONFIG || s.gametype == s.TITLE || s.gametype == s.STAFFROLE || s.gametype == s.STARTMENU)
        {
            if (s.gametype != s.STAFFROLE)
            {
                s.bgg.draw();
            }
            s.efg.draw();
            for (int cnt = 4; cnt >= 1; cnt--)
            {
                if (s.gametype != s.STAFFROLE)
                {
                    for (int cnt2 = 0; cnt2 < s.eg.earth_max; cnt2++)
                    {
                        if (s.eg.ea[cnt2].on != 0)
                        {
                            if (s.eg.ea[cnt2].layer == cnt && s.eg.ea[cnt2].priority_draw == -1)
                            {
                                s.eg.ea[cnt2].draw();
                            }
                        }
                    }
                    for (int cnt2 = 0; cnt2 < s.eg.earth_max; cnt2++)
                    {
                        if (s.eg.ea[cnt2].on != 0)
                        {
                            if (s.eg.ea[cnt2].layer == cnt && s.eg.ea[cnt2].priority_draw == 0)
                            {
                                s.eg.ea[cnt2].draw();
                            }
                        }
                    }
                }

                for (int cnt2 = 0; cnt2 < s.efg.effect_max; cnt2++)
                {
                    if (s.efg.ef[cnt2].on != 0)
                    {
                        if (s.efg.ef[cnt2].layer == cnt)
                        {
                            s.efg.ef[cnt2].draw();
                        }
                    }
                }

                for (int cnt2 = 0; cnt2 < s.eg.block_max; cnt2++)
                {
                    if (s.eg.bl[cnt2].on != 0)
                    {
                        if (s.eg.bl[cnt2].layer == cnt)
                        {
                            s.eg.bl[cnt2].draw();
                        }
                    }
                }
                for (int cnt2 = 0; cnt2 < s.eng.enemy_max; cnt2++)
                {
                    if (s.eng.en[cnt2].on != 0)
                    {
                        if (s.eng.en[cnt2].layer == cnt)
                        {
                            if (s.eng.en[cnt2].player_have == 0)
                            {
                                s.eng.en[cnt2].draw();
                            }
                        }
                    }
                }

                if (s.gametype == s.STARTMENU)
                {
                    if (cnt == 2)
                    {
                        s.pl.draw();
                    }
                }
            }
        }

        // clear_per fades the whole screen, title and menu together; setClearre restores full
        // opacity for later draws.
        if(s.gametype == s.OPTION)
        {
            g.setClear(clear_per);

            g.sc(255);
            g.setfont(3);
            g.str("オプション", 240, 60);
            g.setfont(1);

            s.meg.draw();

            g.setfont(0);
            g.setClearre();
        }
        if (s.gametype == s.KEYCONFIG)
        {
            g.setClear(clear_per);

            g.sc(255);
            g.setfont(3);
            g.str("キーコンフィグ", 208, 60);

            s.meg.draw();

            g.setfont(0);
            g.setClearre();
        }

        if(s.gametype == s.LOGO)
        {
            g.drawImage(im.img[0][24][0], 320, 230);
        }
        if (s.gametype == s.TITLEPUSH)
        {
            g.drawImage(im.img[0][25][0], 304, 125);

            g.setfont(3);
            g.sc(255);
            // PUSH ANY KEY bobs vertically with m.sin_r(10, tm % 360) around y 340.
            g.str("ＰＵＳＨ　ＡＮＹ　ＫＥＹ", 128, 340 + m.sin_r(360 / 36, tm % 360));

            g.setfont(0);
        }
        if (s.gametype == s.TITLE)
        {
            g.setClear(clear_per);

            g.drawImage(im.img[0][25][0], 304, 125);

            s.meg.draw();

            g.setClearre();
        }
        // The map scrolls with the camera: drw_x turns map x into screen x. Nine background tiles
        // are drawn 275 px apart, from x 0 to 2200, with images 0 to 8.
        if(s.gametype == s.WORLDMAP)
        {
            int drw_x = (int)(-s.cam.x + s.dw / 2);
            int img_x = 0;
            int ccnt = 0;
            while (img_x <= 2200)
            {
                g.drawImage2(im.img[0][20][ccnt], img_x + drw_x, -16);
                img_x += 275;
                ccnt++;
            }

            int yyy = 30;
            for (int cnt = 0; cnt < 16; cnt++)
            {
                if (cnt >= 1)
                {
                    // Only markers up to one past the highest cleared stage are drawn. The newest
                    // marker fades with appear_tm − 480. A timer of 0 gives −480, which is
                    // treated as fully shown, so the marker appears at once when no fade was
                    // started.
                    if (s.clear_stage + 1 >= cnt)
                    {
                        if (s.clear_stage + 1 == cnt)
                        {
                            int aa = appear_tm - 480;
                            if (aa == -480)
                            {
                                aa = 255;
                            }
                            if (aa < 0)
                            {
                                aa = 0;
                            }
                            g.setClear(aa);
                        }
                        if (s.clear_stage + 1 >= cnt)
                        {
                            if (worldmovepoint[cnt][0] != 0)
                            {
                                g.drawImage(im.img[0][10][0], worldmovepoint[cnt][0] + drw_x, worldmovepoint[cnt][1] + yyy);
                            }
                        }
                        if (s.clear_stage + 1 == cnt)
                        {
                            g.setClearre();
                        }

                        if (s.clear_stage == cnt)
                        {
                            int aa = appear_tm - 480;
                            if (aa == -480)
                            {
                                aa = 255;
                            }
                            if (aa < 0)
                            {
                                aa = 0;
                            }
                            g.setClear(aa);
                        }

                        // Each cleared point gets four path dots toward the next point, at 1/5 to
                        // 4/5 of the way. From (120, 380) to (370, 300) the dots fall at x 170,
                        // 220, 270, 320 and y 364, 348, 332, 316, before the drw_x and +30
                        // offsets. The path from the newest cleared point fades with the same
                        // alpha as the newest marker.
                        if (s.clear_stage >= cnt && cnt < 15)
                        {
                            if (worldmovepoint[cnt + 1][0] != 0)
                            {
                                for (int cnt2 = 1; cnt2 <= 4; cnt2++)
                                {
                                    int first_x = worldmovepoint[cnt][0];
                                    int first_y = worldmovepoint[cnt][1];
                                    int nx = worldmovepoint[cnt][0] + (worldmovepoint[cnt + 1][0] - first_x) * cnt2 / 5 + drw_x;
                                    int ny = worldmovepoint[cnt][1] + (worldmovepoint[cnt + 1][1] - first_y) * cnt2 / 5 + yyy;
                                    g.drawImage(im.img[0][11][0], nx, ny);
                                }
                            }
                        }
                        if (s.clear_stage == cnt)
                        {
                            g.setClearre();
                        }
                    }
                }
            }

            int x = (int)free2[0];
            int y = (int)free2[1];
            // g.turn is set before the walker sprite and undone by turnre after it, so only the
            // walker is affected when go_flag is -1.
            if(go_flag == -1)
            {
                g.turn();
            }
            // Both sprites are drawn with the camera offset, and 11 walk frames change every 4
            // ticks.
            if (free[2] >= 1)
            {
                int img_num = free[7] / 4 % 11;
                g.drawImage(im.img[0][1][img_num], x + drw_x, y - 4, 1, 0);
            }
            else
            {
                g.drawImage(im.img[0][0][0], x + drw_x, y - 4, 1, 0);
            }
            g.turnre();

            s.meg.draw();
        }
        if (s.gametype == s.STAFFROLE)
        {

        }
        // The full ending and the trial ending each show their own full-screen image and closing
        // line at the bottom right.
        if (s.gametype == s.CLEARLOGO)
        {
            g.drawImage2(im.img[0][27][0], 0, 0);

            g.setfont(3);
            g.sc(255);
            g.str("THE END", 500, 440);

            g.setfont(0);
        }
        if (s.gametype == s.TRIALCLEARLOGO)
        {
            g.drawImage2(im.img[0][26][0], 0, 0);

            g.setfont(3);
            g.sc(255);
            g.str("続きは本編でね☆ ", 380, 440);

            g.setfont(0);
        }
        if (s.gametype == s.STARTMENU)
        {
            s.meg.draw();
        }

        // efg.draw2 runs last in every mode, so its effects cover the panels and menus.
        s.efg.draw2();
    }
}
