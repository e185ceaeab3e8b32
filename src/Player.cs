/// <summary>
/// Runs one player character frame by frame. init resets its state, and run advances it once per
/// frame. run first picks how far and how fast to move. It then plays a scripted autoplay timeline
/// or reads input, applies the movement rules for the current type (ground, ladder, stick, flying,
/// swimming or shooting), clamps and slows ax, and scrolls s.cam. After that it calls run2,
/// decision and enemyDecision, then handles falling out, the goal sequence and gravity. draw picks
/// a sprite from jumpflag, ax, movecounttm and player_have. type is reset to 0 at the end of each
/// run unless it is STICK, FLYING, SHOOTING or SWIMMING, so LADDER lasts only for the frame in
/// which it is set.
/// </summary>
public class Player : Decision {
/// <summary>
/// Puts every per-life field back to its start value. init2 runs before type and position are set
/// here, so any value it leaves in type, x or y is replaced. The spawn point of 80,80 is replaced
/// by s.wrap_x or s.wrap_y whenever that value is positive.
/// </summary>
public void init() {
autoplay = 0;
acgravity = 0;
earthflag = 0;
blockearthflag = 0;
// 1000 lies outside the 1..8 window that act_jump_con and jumpflag test, so no jump boost is
// possible until act_jump sets jumpframe to 0.
jumpframe = 1000;
init2();
type = 0;
x = 80;
y = 80;
// A goaltm of -1 means no goal sequence is running; run counts it up from 0 once it is 0 or more.
goaltm = -1;
// go_right sets this to 1 and go_left sets it to -1; draw calls g.turn when it is -1.
inversion = 1;
noinputtm = -1;
dush = 0;
moveflag = 0;
movepoint = 0.18F;
max_speed = 4.4F;
player_have = 0;
tm = 0;
if (s.wrap_x > 0) {
x = s.wrap_x;
}
if (s.wrap_y > 0) {
y = s.wrap_y;
}
movecounttm = 0;
jumpflag = 0;
}
/// <summary>
/// Only raises outflag. The next pass through run acts on it, ending the life unless s.muteki_flag
/// or autoplay is set, and then clears it.
/// </summary>
public void damage() {
outflag = 1;
    }

    /// <summary>
    /// Does nothing while on is 0, which is how a death or a warp box stops the player. The order
    /// matters: motion and scrolling come first, then run2 and the collision passes, then the death
    /// check reads the outflag they may raise, and gravity is added last.
    /// </summary>
    public void run() {
        int yy, n;
        if (on != 0) {
            // yy is the screen y taken before anything moves this frame, so the fall-out tests
            // near the end use the position from the start of the frame.
            yy = (int)(y - s.cam.y + s.dh / 2);
            // The walking counter advances by a quarter of the speed, clamped to 0.5..1. For
            // example, ax 1.2 gives 0.3, raised to 0.5, and ax 6 gives 1.5, cut to 1. Near-zero ax
            // resets it, except on a ladder, where climbing drives it instead.
            if (ax > 0.1 || ax < -0.1) {
                float step;
                step = m.abs(ax) / 4.0F;
                if (step < 0.5F) {
                    step = 0.5F;
                }
                if (step > 1) {
                    step = 1;
                }
                movecounttm += step;
            } else {
                if (type != LADDER) {
                    movecounttm = 0;
                }
            }
            // jumpflag stays 1 from the jump until the player lands. jumpframe is 1..8 during the
            // first frames after act_jump, because run increments it from 0 at the end of the jump
            // frame.
            if (earthflag == 1) {
                jumpflag = 0;
            }
            if (jumpframe >= 1 && jumpframe <= 8) {
                jumpflag = 1;
            }
            // dush, moveflag, movepoint and max_speed are rebuilt each frame, so they reflect only
            // this frame's dash state and movement calls.
            dush = 0;
            moveflag = 0;
            // 通常移動力
            movepoint = 0.18F;
            // 最大移動力
            max_speed = 4.4F;
            // During the goal walk the player always dashes, with the larger step of 0.2.
            if (goaltm >= 0) {
                movepoint = 0.2F;
                dush = 1;
            }
            ///////////////////////////////////////////////////////////////////////////
            // デモ
            if (autoplay == 1) {
                n = s.an.tm;
                // 通常移動力
                dush = 1;
                movepoint = 0.2F;
                // 右移動
                if (n >= 40 && n <= 200) {
                    go_right();
                }
                // ジャンプの種
                if (n == 108) {
                    act_jump();
                }
                if (n >= 110 && n <= 115) {
                    act_jump_con();
                }
                // 敵 0
                if (n == 168) {
                    act_jump();
                }
                // 砲台
                if (n == 230) {
                    act_jump();
                }
                if (n >= 231 && n <= 240) {
                    act_jump_con();
                }
                if (n >= 203 && n <= 207) {
                    go_left();
                }
                if (n >= 210 && n <= 260) {
                    go_right();
                }
                if (n >= 260 && n <= 264) {
                    go_left();
                }
                if (n >= 280 && n <= 284) {
                    go_right();
                }
                if (n == 290) {
                    act_jump();
                }
                if (n >= 291 && n <= 296) {
                    act_jump_con();
                }
                if (n == 350) {
                    act_jump();
                }
                if (n >= 330 && n <= 404) {
                    go_right();
                }
                if (n == 390) {
                    act_jump();
                }
                if (n >= 391 && n <= 400) {
                    act_jump_con();
                }
                if (n >= 428 && n <= 464) {
                    go_left();
                }
                if (n == 460) {
                    act_have();
                }
                if (n >= 465 && n <= 540) {
                    go_right();
                }
                if (n == 540) {
                    act_have();
                }
                if (n == 620) {
                    act_jump();
                }
                if (n >= 621 && n <= 681) {
                    act_jump_con();
                }
                if (n >= 600 && n <= 960) {
                    go_right();
                }
                if (n == 760) {
                    act_have();
                }
                if (n == 790) {
                    act_have();
                }
                if (n == 820) {
                    act_jump();
                }
                if (n == 920) {
                    act_jump();
                }
                if (n >= 921 && n <= 951) {
                    act_jump_con();
                }
                if (n >= 960 && n <= 980) {
                    go_left();
                }
                if (goaltm < 0 && n >= 1020 && n <= 1100) {
                    go_right();
                }
                // The demo fades out at 1800. At 1860 it restarts stage 99, fades back in and sets
                // s.an.tm to 1, so the same timeline plays again from its start.
                if (n == 1800) {
                    s.efg.efc(0, 0, s.efg.FADE_OUT, 60);
                }
                if (n == 1860) {
                    s.stage = 99;
                    s.st.stagestart();
                    s.efg.efc(0, 0, s.efg.FADE_IN, 90);
                    s.pl.autoplay = 1;
                    s.an.tm = 1;
                }
            }
            ///////////////////////////////////////////////////////////////////////////
            // デモ
            if (autoplay == 2) {
                n = tm;
                // 通常移動力
                dush = 0;
                movepoint = 0.18F;
                if (n >= 0 && n <= 60) {
                    go_right();
                }
            }
            ///////////////////////////////////////////////////////////////////////////
            // デモ
            if (autoplay == 3) {
                n = tm;
                // 通常移動力
                dush = 0;
                movepoint = 0.18F;
                if (n >= 0 && n <= 60) {
                    go_right();
                }
                if (n == 120) {
                    inversion = -1;
                }
                if (n == 150) {
                    inversion = 1;
                }
                if (n == 180) {
                    inversion = -1;
                }
                if (n == 210) {
                    inversion = 1;
                }
                if (n >= 270) {
                    dush = 0;
                    movepoint = 0.2F;
                }
                if (n >= 270 && n <= 390) {
                    go_right();
                }
                if (n == 420) {
                    inversion = -1;
                }
            }
            ///////////////////////////////////////////////////////////////////////////
            // デモ
            if (autoplay == 4) {
                n = tm;
                // 通常移動力
                dush = 0;
                movepoint = 0.18F;
                if (n >= 0 && n <= 60) {
                    go_right();
                }
                if (n >= 120) {
                    dush = 1;
                    movepoint = 0.2F;
                }
                if (n >= 120 && n <= 170) {
                    go_right();
                }
                if (n == 200) {
                    act_jump();
                }
                // かべ
                if (n == 420) {
                    inversion = -1;
                }
                if (n == 580) {
                    s.pl.type = SHOOTING;
                }
                if (n == 640) {
                    inversion = 1;
                    free2[0] = 0;
                    free2[1] = 0;
                }
                if (n == 680) {
                    s.so.se_play(9);
                }
                if (n >= 670) {
                    x += free2[0];
                    y += free2[1];
                    free2[0] += 0.1F;
                    free2[1] -= 0.06F;
                    if (free2[0] > 10) {
                        free2[0] = 10;
                    }
                    if (free2[1] < -10) {
                        free2[1] = -10;
                    }
                }
            }
            ///////////////////////////////////////////////////////////////////////////
            // タイトルデモ
            if (autoplay == 5) {
                if (tm == 0) {
                    inversion = 1;
                    free2[0] = 0;
                    free2[1] = 0;
                    x = -80;
                    y = 720;
                }
                n = 0;
                if (tm >= n + 30) {
                    x += free2[0];
                    y += free2[1];
                    if (tm < n + 90) {
                        free2[0] += 0.1F;
                        if (tm < n + 80) {
                            free2[1] -= 0.04F;
                        }
                    } else {
                        if (tm < n + 160) {
                            free2[0] -= 0.1F;
                        } else {
                            free2[0] += 0.06F;
                            if (free2[0] > 0) {
                                free2[0] = 0;
                            }
                        }
                        if (tm >= n + 130) {
                            free2[1] += 0.04F;
                            if (free2[1] >= 0) {
                                free2[1] = 0;
                            }
                        }
                    }
                    if (free2[0] > 4) {
                        free2[0] = 4;
                    }
                    if (free2[1] < -3) {
                        free2[1] = -3;
                    }
                    if (tm == n + 220) {
                        autoplay = 0;
                    }
                }
            }
            ///////////////////////////////////////////////////////////////////////////
            // クリアデモ
            if (autoplay == 10) {
                if (tm == 240) {
                    s.efg.efc(0, 0, s.efg.FADE_OUT, 60);
                    s.waitactSet(13, 60);
                    s.so.bgm_stop();
                }
            }
            ///////////////////////////////////////////////////////////////////////////
            // 死んだデモ
            if (autoplay == 20) {
                n = 0;
                if (tm == n + 20) {
                    inversion = 1;
                    free2[0] = 0;
                    free2[1] = 0;
                }
                if (tm == n + 60) {
                    s.so.se_play(9);
                }
                if (tm >= n + 50) {
                    x += free2[0];
                    y += free2[1];
                    free2[0] += 0.1F;
                    free2[1] -= 0.06F;
                    if (free2[0] > 10) {
                        free2[0] = 10;
                    }
                    if (free2[1] < -10) {
                        free2[1] = -10;
                    }
                }
                if (tm == 150) {
                    s.efg.efc(0, 0, s.efg.FLASHFADE, 0);
                    s.waitactSet(17, 210);
                }
            }
            ///////////////////////////////////////////////////////////////////////////
            // プレイヤー コントロール
            if (goaltm <= -1 && noinputtm <= -1 && type == 0 && autoplay == 0) {
                if (input.rinput(0, 4) != 0 ||
                        (input.joypad_flag == 0 &&
                         (input.rinput(0, 0) != 0 || input.rinput(0, 2) != 0) &&
                         s.autodush == 1)) {
                    dush = 1;
                    movepoint = 0.2F;
                }
                if (input.rinput(0, 0) != 0) {
                    go_right();
                }
                if (input.rinput(0, 2) != 0) {
                    go_left();
                }
                // After act_have reports a throw or grab, the key_on_box entries for both grab
                // buttons 3 and 6 are cleared.
                if ((input.rinput(1, 3) != 0 && input.joypad_flag == 0) ||
                        input.rinput(1, 6) != 0) {
                    n = act_have();
                    if (n != 0) {
                        input.key_on_box[3][0] = 0;
                        input.key_on_box[6][0] = 0;
                    }
                }
                // act_jump starts a jump from the ground, and act_jump_con adds the held-button
                // boost. Held from the start, the boost fires on jumpframe 2, 4, 6 and 8, so up to
                // four times.
                if ((input.rinput(1, 1) != 0 && input.joypad_flag == 0) ||
                        input.rinput(1, 5) != 0) {
                    act_jump();
                }
                if ((input.rinput(0, 1) != 0 && input.joypad_flag == 0) ||
                        input.rinput(0, 5) != 0) {
                    act_jump_con();
                }
            }
            // On a ladder, up sets ay to -3 and runs the climb counter backwards, while down moves
            // y by 5 directly.
            if (type == LADDER) {
                if (input.rinput(0, 1) != 0) {
                    ay = -3;
                    movecounttm += -0.6F;
                }
                if (input.rinput(0, 3) != 0) {
                    y += 5;
                    movecounttm += 1;
                }
            }
            // STICK pins the player by zeroing both speeds every frame.
            if (type == STICK) {
                ax = 0;
                ay = 0;
            }
            float mp;
            // Flying moves x and y by ax and ay here. Gravity is added at an eighth but taken back
            // once ay reaches 1, so sinking stays near 1 per frame.
            if (type == FLYING) {
                x += ax;
                y += ay;
                ay += s.gravity / 8.0F;
                if (ay >= 1) {
                    ay -= s.gravity / 8.0F;
                }
                mp = 0.08F;
                if (input.rinput(0, 0) != 0) {
                    ax += mp;
                    inversion = 1;
                }
                if (input.rinput(0, 2) != 0) {
                    ax -= mp;
                    inversion = -1;
                }
                // Holding jump climbs by 0.1 per frame up to -2, and only while y is at least 20,
                // so the player cannot rise past the top of the stage.
                if ((input.rinput(0, 1) != 0 && input.joypad_flag == 0) ||
                        input.rinput(0, 5) != 0) {
                    if (y >= 20) {
                        ay -= 0.1F;
                    }
                    if (ay <= -2) {
                        ay = -2;
                    }
                }
                if (input.rinput(0, 3) != 0) {
                    ay += 0.1F;
                    if (ay >= 4) {
                        ay = 4;
                    }
                }
                float mmp;
                mmp = 1.6F;
                if (ax > mmp) {
                    ax = mmp;
                }
                if (ax < -(mmp)) {
                    ax = -(mmp);
                }
                // On ground the flying glide loses only 0.01 per frame, and any speed within 0.01
                // of zero snaps to 0.
                if (earthflag != 0) {
                    float pp;
                    pp = 0.01F;
                    if (ax > pp) {
                        ax -= pp;
                    } else if (ax < -(pp)) {
                        ax += pp;
                    } else {
                        ax = 0;
                    }
                }
            }
            // Swimming adds a quarter of gravity while ay is at most 1. A jump press lifts y by 4
            // at once, and holding it adds -0.32 per frame down to -3.2; both work only while y is
            // at least 20.
            if (type == SWIMMING) {
                if (ay <= 1) {
                    ay += s.gravity / 4.0F;
                }
                mp = 0.2F;
                if (input.rinput(0, 0) != 0) {
                    ax += mp;
                    inversion = 1;
                }
                if (input.rinput(0, 2) != 0) {
                    ax -= mp;
                    inversion = -1;
                }
                if ((input.rinput(1, 1) != 0 && input.joypad_flag == 0) ||
                        input.rinput(1, 5) != 0) {
                    if (y >= 20) {
                        y -= 4;
                    }
                }
                if ((input.rinput(0, 1) != 0 && input.joypad_flag == 0) ||
                        input.rinput(0, 5) != 0) {
                    if (y >= 20) {
                        ay -= 0.32F;
                        if (ay <= -3.2) {
                            ay = -3.2F;
                        }
                    }
                }
                if (input.rinput(0, 3) != 0) {
                    ay += 0.18F;
                    if (ay >= 4) {
                        ay = 4;
                    }
                }
                float mmp2;
                mmp2 = 3.6F;
                if (ax > mmp2) {
                    ax = mmp2;
                }
                if (ax < -(mmp2)) {
                    ax = -(mmp2);
                }
                // On the floor while swimming, ax loses 0.1 per frame and snaps to 0 inside that
                // band.
                if (earthflag != 0) {
                    float pp2;
                    pp2 = 0.1F;
                    if (ax > pp2) {
                        ax -= pp2;
                    } else if (ax < -(pp2)) {
                        ax += pp2;
                    } else {
                        ax = 0;
                    }
                }
            }
            float speed, diag;
            // Eight-way movement at 5 pixels per frame. On diagonals each axis gets 5 × 0.71 =
            // 3.55, which keeps the combined speed near 5.
            if (type == SHOOTING && autoplay == 0) {
                if (s.stage == 10 && s.floor == 1) {
                    inversion = 1;
                }
                speed = 5;
                diag = 0.71F;
                if (input.rinput(0, 0) != 0 && input.rinput(0, 1) != 0) {
                    x += speed * diag;
                    y -= speed * diag;
                } else if (input.rinput(0, 1) != 0 && input.rinput(0, 2) != 0) {
                    x -= speed * diag;
                    y -= speed * diag;
                } else if (input.rinput(0, 2) != 0 && input.rinput(0, 3) != 0) {
                    x -= speed * diag;
                    y += speed * diag;
                } else if (input.rinput(0, 3) != 0 && input.rinput(0, 0) != 0) {
                    x += speed * diag;
                    y += speed * diag;
                } else if (input.rinput(0, 0) != 0) {
                    x += speed;
                } else if (input.rinput(0, 1) != 0) {
                    y -= speed;
                } else if (input.rinput(0, 2) != 0) {
                    x -= speed;
                } else if (input.rinput(0, 3) != 0) {
                    y += speed;
                }
                // free[0] is a shot cooldown: firing sets it to 12, and it drops by 1 every frame,
                // so held fire spawns a PLAYERSHOT every 12 frames.
                if ((input.rinput(0, 4) != 0) && free[0] <= 0) {
                    free[0] = 12;
                    s.eng.enc((int)x, (int)y, s.eng.PLAYERSHOT, 0);
                }
                // Keeps the ship 20 pixels inside a 640 by 480 box, so x stays in 20..620 and y in
                // 20..460.
                int ap;
                if (autoplay == 0) {
                    ap = 20;
                    if (x <= ap) {
                        x = ap;
                    }
                    if (x >= 640 - ap) {
                        x = 640 - ap;
                    }
                    if (y <= ap) {
                        y = ap;
                    }
                    if (y >= 480 - ap) {
                        y = 480 - ap;
                    }
                }
                free[0]--;
            }
            // Ground speed limits. An airborne dash above 3.2 loses 0.08 per frame. A non-dash on
            // the ground above 2.4 loses 0.3 per frame, stopping at 2.4. The goal walk caps speed
            // at 4.
            if (type != FLYING && type != SHOOTING && type != SWIMMING) {
                // 陸上の最高速度 / 4.4
                float mmp3;
                mmp3 = 4.4F;
                if (dush == 1) {
                    mmp3 = max_speed;
                    if (earthflag == 0) {
                        float ssd;
                        ssd = 3.2F;
                        if (ax > ssd) {
                            ax -= 0.08F;
                            if (ax < ssd) {
                                ax = ssd;
                            }
                        }
                        if (ax < -(ssd)) {
                            ax += 0.08F;
                            if (ax > -(ssd)) {
                                ax = -(ssd);
                            }
                        }
                    }
                }
                if (dush == 0) {
                    if (mmp3 > max_speed) {
                        mmp3 = max_speed;
                    }
                    if (earthflag != 0) {
                        float ssd2;
                        ssd2 = 2.4F;
                        if (ax > ssd2) {
                            ax -= 0.3F;
                            if (ax < ssd2) {
                                ax = ssd2;
                            }
                        }
                        if (ax < -(ssd2)) {
                            ax += 0.3F;
                            if (ax > -(ssd2)) {
                                ax = -(ssd2);
                            }
                        }
                    }
                }
                if (goaltm >= 0) {
                    mmp3 = 4;
                }
                // Clamps to ±mmp3; for example, ax 5 with mmp3 4.4 gives oax 0.6, and ax becomes
                // 4.4.
                if (ax >= mmp3) {
                    float oax;
                    oax = ax - mmp3;
                    ax = ax - oax;
                }
                if (ax <= -(mmp3)) {
                    float oax2;
                    oax2 = ax + mmp3;
                    ax = ax - oax2;
                }
                // Ground friction is 0.08, or 0.12 when moveflag shows no movement call this
                // frame. For example, ax 0.5 becomes 0.38, and any ax within ±0.12 becomes 0.
                float friction;
                if (type != SHOOTING) {
                    if (earthflag != 0) {
                        friction = 0.08F;
                        if (moveflag == 0) {
                            friction += 0.04F;
                        }
                        if (ax > friction) {
                            ax -= friction;
                        } else if (ax < -(friction)) {
                            ax += friction;
                        } else {
                            ax = 0;
                        }
                    }
                }
            }
            // BATTLE always returns to the start menu. In ACTION, button 7 does so only
            // after the input wait has run out.
            if (((input.rinput(1, 7) != 0 && input.input_wait <= 0 && s.gametype == s.ACTION) ||
                    s.gametype == s.BATTLE)) {
                input.wait(2);
                s.gametype = s.STARTMENU;
                s.meg.init();
                s.an.reset();
                s.an.tm = 0;
            }
            // noinputtm counts down and settles at -2. Input resumes at -1, so a value of 30
            // blocks control for 31 frames.
            if (noinputtm >= -1) {
                noinputtm--;
            }
            // Scrolls so the player never goes right of screen x 200. Screen x 250 moves s.cam.x
            // on by 50. Scrolling left happens only while s.cam.x is above 320, the floor enforced
            // below, and s.cam.x is capped at s.stage_length.
            int center = 200;
            if (x - s.cam.x + s.dw / 2 > center) {
                float rx;
                rx = x - s.cam.x + s.dw / 2 - center;
                s.cam.x += rx;
                s.cam.inversion = 1;
            }
            if (x - s.cam.x + s.dw / 2 < center && s.cam.x > 320) {
                float rx2;
                rx2 = x - s.cam.x + s.dw / 2 - center;
                s.cam.x += rx2;
                s.cam.inversion = -1;
            }
            // Stage edges stop the player half a width plus 10 inside, and quarter ax. The right
            // edge is skipped during the goal walk.
            if (autoplay == 0 && x <= w / 2 + 10) {
                x = w / 2 + 10;
                ax /= 4;
            }
            if (s.cam.x > s.stage_length) {
                s.cam.x = s.stage_length;
            }
            if (autoplay == 0 && goaltm < 0 && x >= 640 + s.stage_length - w / 2 - 10) {
                x = 640 + s.stage_length - w / 2 - 10;
                ax /= 4;
            }
            // クリッピング
            if (s.cam.x < 320) {
                s.cam.x = 320;
            }
            run2();
            // chara_type and chara_type2 are cleared just before decision() runs each frame.
            chara_type = 0;
            chara_type2 = 0;
            decision();
            enemyDecision();
            // With s.muteki_flag the player cannot fall out: y is held at 440 as if on ground.
            // Otherwise the player dies by leaving 540 below, or 250 above the screen except on
            // stages 1 and 6.
            if (s.muteki_flag == 1) {
                if (y > 440) {
                    y = 440;
                    acgravity = 0;
                    earthflag = 1;
                }
            } else {
                if (yy >= 540) {
                    outflag = 1;
                }
                if (s.stage != 1 && s.stage != 6 && yy <= -250) {
                    outflag = 1;
                }
            }
            // Losing a life sets on to 0, so run and draw stop, starts the PLAYER_OUT effect on
            // layer 1 and releases any carried enemy. outflag is cleared right after, so a hit
            // during autoplay or muteki is discarded.
            if (s.muteki_flag == 0 && outflag == 1 && autoplay == 0) {
                on = 0;
                s.efg.back();
                n = s.efg.efc((int)x, (int)y, s.efg.PLAYER_OUT, 48);
                s.efg.ef[n].layer = 1;
                s.waitactSet(1, 166);
                s.so.bgm_stop();
                for (int i = 0; i < s.eng.enemy_max; i++) {
                    if (s.eng.en[i].on != 0) {
                        if (s.eng.en[i].player_have == 1) {
                            s.eng.en[i].player_have = 0;
                        }
                    }
                }
                s.life--;
            }
            outflag = 0;
            // Goal timeline on goaltm. At 0 it faces right and stops. From 60 to 180 ax grows by
            // 0.2 per frame, and next frame's clamp holds it at 4. At 240, outside autoplay, it
            // fades out and calls waitactSet(13, 60).
            if (goaltm >= 0) {
                n = goaltm;
                if (n == 0) {
                    inversion = 1;
                    ax = 0;
                    if (autoplay == 0) {
                        s.so.bgm_stop();
                    }
                    if (s.stage == 8) {
                        input.wait(120);
                    }
                }
                if (n == 30 && autoplay == 0) {
                    s.so.se_play(5);
                }
                if (n >= 60 && n <= 180) {
                    inversion = 1;
                    ax += 0.2F;
                }
                if (n >= 180) {
                    ax = 0;
                }
                if (n == 240) {
                    if (autoplay == 0) {
                        s.efg.efc(0, 0, s.efg.FADE_OUT, 60);
                        s.waitactSet(13, 60);
                    }
                }
                goaltm++;
            }
            // jumpframe stops at 1001, so it never overflows and stays outside the 1..8 boost
            // window.
            if (jumpframe <= 1000) {
                jumpframe++;
            }
            // Only the plain ground type gets gravity here, with a fall speed limit of 12.
            if (type == 0) {
                ay += s.gravity;
                if (ay >= 12) {
                    ay = 12;
                }
            }
            if (type != STICK && type != FLYING && type != SHOOTING &&
                    type != SWIMMING) {
                type = 0;
            }
            // tm stops at 10000001 rather than wrapping.
            if (tm <= 10000000) {
                tm++;
            }
        }
    }

    /// <summary>
    /// Adds one step of rightward speed, at 0.88 strength in the air. Without a dash, reaching 2.4
    /// takes back a full movepoint. For example, 2.3 + 0.18 = 2.48, which drops back to 2.3, so
    /// walking never passes about 2.4. Slopes then add m.abs(ax) × ao × 2 to y.
    /// </summary>
    private void go_right() {
        float bs;
        bs = 1;
        if (earthflag == 0) {
            bs = 0.88F;
        }
        ax += movepoint * bs;
        moveflag = 1;
        if (dush == 0) {
            if (ax >= 2.4F) {
                ax -= movepoint;
            }
        }
        if (earth_num >= 0) {
            float ao;
            ao = 0;
            if (s.eg.ea[earth_num].uptype == 3) {
                ao = 1;
            }
            if (s.eg.ea[earth_num].uptype == 2) {
                ao = 0.66F;
            }
            if (s.eg.ea[earth_num].uptype == 1) {
                ao = 0.33F;
            }
            if (s.eg.ea[earth_num].uptype == -1) {
                ao = -0.33F;
            }
            if (s.eg.ea[earth_num].uptype == -2) {
                ao = -0.66F;
            }
            if (s.eg.ea[earth_num].uptype == -3) {
                ao = -1;
            }
            if (ao != 0) {
                y += m.abs(ax) * ao * 2;
            }
        }
        inversion = 1;
        moveflag = 1;
    }

    /// <summary>
    /// Leftward mirror of go_right. Here only the uptypes -1..-3 shift y, by m.abs(ax) × 0.33, 0.66
    /// or 1 × 2; the positive uptypes leave y unchanged.
    /// </summary>
    private void go_left() {
        float bs;
        bs = 1;
        if (earthflag == 0) {
            bs = 0.88F;
        }
        ax -= movepoint * bs;
        moveflag = 1;
        if (dush == 0) {
            if (ax <= -2.4F) {
                ax += movepoint;
            }
        }
        if (earth_num >= 0) {
            float ao;
            ao = 0;
            if (s.eg.ea[earth_num].uptype == -1) {
                ao = 0.33F;
            }
            if (s.eg.ea[earth_num].uptype == -2) {
                ao = 0.66F;
            }
            if (s.eg.ea[earth_num].uptype == -3) {
                ao = 1;
            }
            if (ao != 0) {
                y += m.abs(ax) * ao * 2;
            }
        }
        inversion = -1;
        moveflag = 1;
    }

    /// <summary>
    /// Works only on ground. It lifts y by 18 at once so the player clears the surface, and sets
    /// jumpframe to 0 to open the boost window. At full speed (m.abs(ax) at least max_speed) the
    /// jump starts at -7 with 8 more pixels.
    /// </summary>
    private void act_jump() {
        if (on != 0) {
            if (earthflag == 1) {
                ay = -6;
                y -= 18;
                moveflag = 1;
                jumpframe = 0;
                s.so.se_play(0);
                if (m.abs(ax) >= max_speed) {
                    ay = -7;
                    y -= 8;
                }
            }
        }
    }

    /// <summary>
    /// Boosts only on even jumpframe values 2, 4, 6 and 8, resetting ay to -6 and lifting 9 pixels.
    /// At full speed ay is -6.4 instead.
    /// </summary>
    private void act_jump_con() {
        if (on != 0) {
            if (jumpframe >= 1 && jumpframe <= 8) {
                // ジャンプの種
                if (jumpframe % 2 == 0) {
                    ay = -6;
                    y -= 9;
                    if (m.abs(ax) >= max_speed) {
                        ay = -6.4F;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns 1 if it threw or grabbed, and 0 otherwise. If an enemy is carried, it is released.
    /// Any type but CANNONBULLET is thrown with ax = 2.1 × inversion + ax / 2, so 4.1 when facing
    /// right at ax 4, and ay of -8.4.
    /// </summary>
    private int act_have() {
        int a;
        a = 0;
        int bh;
        bh = 0;
        for (int i = 0; i < s.eng.enemy_max; i++) {
            if (s.eng.en[i].on != 0) {
                if (s.eng.en[i].player_have == 1) {
                    bh = 1;
                    s.eng.en[i].player_have = 0;
                    if (s.eng.en[i].type != s.eng.CANNONBULLET) {
                        s.eng.en[i].ax = 2.1F * inversion + ax / 2;
                        s.eng.en[i].ay = -8.4F;
                        s.eng.en[i].player_have = 0;
                    }
                    player_have = 0;
                    s.so.se_play(1);
                    a = 1;
                    break;
                }
            }
        }
        ///////////////////////////////////////////////////////////////////////////
        if (bh == 0) {
            for (int i = 0; i < s.eng.enemy_max; i++) {
                if (s.eng.en[i].on != 0) {
                    if (s.eng.en[i].player_have == 0 && s.eng.en[i].have_ok == 1) {
                        if (((inversion == 1 && x - 30 <= s.eng.en[i].x && x + 70 >= s.eng.en[i].x) ||
                                (inversion == -1 && x + 30 >= s.eng.en[i].x && x - 70 <= s.eng.en[i].x))) {
                            if (y >= s.eng.en[i].y - 60 && y <= s.eng.en[i].y + 60) {
                                s.eng.en[i].player_have = 1;
                                player_have = 1;
                                s.so.se_play(21);
                                a = 1;
                                break;
                            }
                        }
                    }
                }
            }
        }
        return a;
    }

    // プレイヤーと敵の当たり判定
    public void enemyDecision() {
        int xx, yy, ww, hh, x2, y2, w2, h2, samawari;
        for (int i = 0; i < s.eng.enemy_max; i++) {
            if (s.eng.en[i].player_have != 1) {
                if (s.eng.en[i].on != 0) {
                    xx = (int)x;
                    yy = (int)y;
                    ww = w;
                    hh = h;
                    x2 = (int)s.eng.en[i].x;
                    y2 = (int)s.eng.en[i].y;
                    w2 = s.eng.en[i].w;
                    h2 = s.eng.en[i].h;
                    samawari = 5;
                    if (s.eng.en[i].blockflag == 0 || s.eng.en[i].blockflag == 3) {
                        if (s.eng.en[i].blockflag == 0) {
                            if (s.pl.type != s.pl.FLYING && s.pl.type != s.pl.SHOOTING && s.pl.type != s.pl.SWIMMING) {
                                int msx;
                                // A stomp needs x within the enemy's width plus 5, and the feet at
                                // the enemy's top band. It bounces with ay of -8, and its
                                // jumpframe of 1 lets a held jump add boosts. norangwait 3 keeps
                                // the hurt test below from firing on the same contact.
                                if (xx >= x2 - w2 / 2 - samawari && xx <= x2 + w2 / 2 + samawari && s.eng.en[i].uprang != 0) {
                                    msx = -8;
                                    if (yy + hh / 2 >= y2 - h2 / 2 - msx && yy <= y2 - hh / 2 + 8 &&
                                            s.eng.en[i].type != s.eng.KILLERFLOWER &&
                                            s.eng.en[i].type != s.eng.CANNONBULLET2) {
                                        yy = y2 - h2 / 2 - msx - hh / 2 - 1 - msx;
                                        ay = -8;
                                        jumpframe = 1;
                                        s.eng.en[i].norangwait = 3;
                                        if (s.eng.en[i].invincible == 0) {
                                            s.eng.en[i].destroy();
                                        }
                                        s.so.se_play(22);
                                    }
                                }
                            }
                        }
                        // The hurt box is smaller than both sprites: overlap must exceed 8 pixels
                        // across and 12 vertically. blockflag 3 uses exact edges.
                        samawari = -8;
                        int samawari2 = -12;
                        if (s.eng.en[i].blockflag == 3) {
                            samawari = 0;
                            samawari2 = 0;
                        }
                        if (xx + ww / 2 >= x2 - w2 / 2 - samawari && xx - ww / 2 <= x2 + w2 / 2 + samawari) {
                            if (yy + hh / 2 >= y2 - h2 / 2 - samawari2 && yy - hh / 2 <= y2 + h2 / 2 + samawari2 && s.eng.en[i].norangwait <= 0) {
                                // Below traptype 2000, or with blockflag 3, contact kills the
                                // player, and the enemy type picks the se_play number; 1999 also
                                // calls traphit. From 2000 up, contact only calls traphit.
                                if (s.eng.en[i].traptype < 2000 || s.eng.en[i].blockflag == 3) {
                                    outflag = 1;
                                    if (s.eng.en[i].traptype == 1999) {
                                        s.eng.en[i].traphit(s.eng.en[i].traptype);
                                    }
                                    if (s.eng.en[i].traptype == 1 || s.eng.en[i].traptype == 2 ||
                                            s.eng.en[i].type == s.eng.NEEDLEDOWN || s.eng.en[i].type == s.eng.NEEDLEUP ||
                                            s.eng.en[i].type == s.eng.GRASS) {
                                        s.so.se_play(11);
                                    } else if (s.eng.en[i].type == s.eng.BOMB1 || s.eng.en[i].type == s.eng.SPLINTERALL || s.eng.en[i].type == s.eng.BSPLINTERALL ||
                                                   s.eng.en[i].type == s.eng.ARAMAKI) {
                                        s.so.se_play(11);
                                    } else if (s.eng.en[i].type == s.eng.KILLERFLOWER) {
                                        s.so.se_play(12);
                                    } else if (s.eng.en[i].type == s.eng.WINDMILL2) {
                                        s.so.se_play(14);
                                    } else if (s.eng.en[i].type == s.eng.SYAKIN) {
                                        s.so.se_play(24);
                                        s.eng.en[i].free[0] = 1;
                                    } else if (s.eng.en[i].type == s.eng.ENEMYSHOT) {
                                        s.so.se_play(54);
                                    } else if (s.eng.en[i].type == s.eng.CANNONBULLET2) {
                                        s.so.se_play(25);
                                    } else {
                                        s.so.se_play(10);
                                    }
                                } else {
                                    s.eng.en[i].traphit(s.eng.en[i].traptype);
                                }
                            }
                        }
                    } else if (s.eng.en[i].blockflag == 1) {
                        // A SPRINKLER stops being solid once the goal sequence starts.
                        if (s.eng.en[i].type != s.eng.SPRINKLER || s.pl.goaltm < 0) {
                            int msm;
                            msm = 0;
                            if (s.eng.en[i].type == s.eng.NEEDLEUP) {
                                msm = -6;
                            }
                            if (xx >= x2 - ww / 2 - w2 / 2 - msm && xx <= x2 + w2 + ww / 2 - w2 / 2 + msm) {
                                int msy;
                                msy = -4;
                                // Lands only while falling, with the feet within a band around the
                                // block top from 4 above to 8 below. For y2 100 and h2 32, that
                                // means feet between 80 and 92, set to 81.
                                if (ay >= 0 && yy + hh / 2 >= y2 - h2 / 2 + msy &&
                                        yy + hh / 2 <= y2 + msy + 12 - h2 / 2) {
                                    y = y2 - hh / 2 + 1 - h2 / 2 + msy;
                                    ay = 0;
                                    earthflag = 1;
                                    blockearthflag = 1;
                                    // Pressing button 3 on a WARPBOX with type2 0 or 2 hides the
                                    // player and starts a GOTOWARPBOX effect. Its free2[2] holds
                                    // the box x. type2 1 only stops the player and waits.
                                    if (s.eng.en[i].type == s.eng.WARPBOX && input.rinput(1, 3) != 0) {
                                        if (s.eng.en[i].type2 == 0 || s.eng.en[i].type2 == 2) {
                                            ax = 0;
                                            input.wait(80);
                                            s.so.se_play(68);
                                            s.pl.on = 0;
                                            int wi;
                                            wi = s.efg.efc((int)s.pl.x, (int)s.pl.y, s.efg.GOTOWARPBOX, s.eng.en[i].type2);
                                            s.efg.ef[wi].layer = 3;
                                            s.efg.ef[wi].free2[2] = s.eng.en[i].x;
                                        }
                                        if (s.eng.en[i].type2 == 1) {
                                            ax = 0;
                                            input.wait(80);
                                        }
                                    }
                                    // BAKUHATSU
                                    if (s.eng.en[i].type == s.eng.IGLOO) {
                                        if (s.eng.en[i].free[0] == 0) {
                                            s.eng.en[i].free[0] = 1;
                                        }
                                        s.pl.ax = 0;
                                        s.pl.ay = 0;
                                        y += s.eng.en[i].ay;
                                    }
                                }
                                // Rising into the bottom 16 pixels of the block puts the head just
                                // below it and reverses ay, so the player falls back down at the
                                // same speed.
                                if (ay < 0 && yy - hh / 2 >= y2 + h2 - 16 - h2 / 2 && yy - hh / 2 <= y2 + h2 - h2 / 2) {
                                    y = y2 + h2 + hh / 2 + 1 - h2 / 2;
                                    ay = -ay;
                                }
                            }
                            // Side pushes need vertical overlap trimmed by 10 at the top and 12 at
                            // the bottom. A 16-pixel zone on each side pushes the player out and
                            // zeroes ax.
                            if (yy + hh / 2 >= y2 - h2 / 2 + 10 &&
                                    yy - hh / 2 <= y2 + h2 - 16 - h2 / 2 + 4) {
                                if (xx >= x2 + w2 - 16 - w2 / 2 && xx <= x2 + w2 + ww / 2 - w2 / 2) {
                                    x = x2 + w2 + ww / 2 + 1 - w2 / 2;
                                    ax = 0;
                                }
                                if (xx + ww / 2 >= x2 - w2 / 2 && xx + ww / 2 <= x2 + 16 - w2 / 2) {
                                    x = x2 - ww / 2 - w2 / 2;
                                    ax = 0;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws nothing while on is 0. The screen position uses the same camera offset as run.
    /// g.turnre is called on every drawn frame, whether or not g.turn was.
    /// </summary>
    public void draw() {
        if (on != 0) {
            int xx, yy;
            xx = (int)(x - s.cam.x + s.dw / 2);
            yy = (int)(y - s.cam.y + s.dh / 2);
            if (inversion == -1) {
                g.turn();
            }
            if (type == LADDER) {
                int sxx;
                // A climb up drives movecounttm negative, and C# % keeps the sign. For example, -5
                // gives -5 % 32 = -5, then -5 / 4 = -1 and -1 % 8 = -1, which the loop wraps to 7.
                sxx = (int)movecounttm % 32 / 4 % 8;
                while (sxx < 0) {
                    sxx += 8;
                }
                g.drawImage(im.img[0][5][sxx], xx, yy - 4, 1, 0);
            } else if (jumpflag == 1) {
                if (player_have == 0) {
                    g.drawImage(im.img[0][1][7], xx, yy - 4, 1, 0);
                } else {
                    g.drawImage(im.img[0][3][7], xx, yy - 4, 1, 0);
                }
            } else if (ax > 0.2 || ax < -0.2) {
                int sxx;
                // Eleven run frames that change every 4 counter units. For example, 50 gives 12 %
                // 11 = 1. Rows 1 and 3 are used without and with a carried enemy.
                sxx = (int)movecounttm / 4 % 11;
                if (player_have == 0) {
                    g.drawImage(im.img[0][1][sxx], xx, yy - 4, 1, 0);
                } else {
                    g.drawImage(im.img[0][3][sxx], xx, yy - 4, 1, 0);
                }
            } else {
                if (player_have == 0) {
                    g.drawImage(im.img[0][0][0], xx, yy - 4, 1, 0);
                } else {
                    g.drawImage(im.img[0][2][0], xx, yy - 4, 1, 0);
                }
            }
            g.turnre();
        }
    }

    /// <summary>
    /// Frames since the last act_jump, capped at 1001; values 1..8 allow held-jump boosts.
    /// </summary>
    public int jumpframe = 1000;
    /// <summary>
    /// Movement type codes held in type; 0 is the plain ground type.
    /// </summary>
    public int LADDER = 6000;
    public int STICK = 6001;
    public int FLYING = 6002;
    public int SHOOTING = 6003;
    public int SWIMMING = 6004;
    float acgravity;
    public int outflag;
    public int goaltm;
    public int noinputtm;
    public int type;
    public int autoplay;
    int dush;
    int moveflag;
    /// <summary>
    /// These defaults are set again at the start of each run, and dashing or the goal walk raise
    /// movepoint to 0.2.
    /// </summary>
    float movepoint = 0.18F;
    float max_speed = 4.4F;
    public int player_have;
    public int tm;

    // 足踏み
    public float movecounttm;

    /// <summary>
    /// 1 from a jump until earthflag shows landing; draw shows the jump sprite while it is set.
    /// </summary>
    public int jumpflag;
}
