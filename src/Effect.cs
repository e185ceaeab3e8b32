/*
 * Runs one pooled visual effect per instance. The pool sets x, y, type and type2 before calling
 * create(), which applies per-type setup; run() then advances the effect one frame, and draw() and
 * draw2() render it in world-space and screen-space passes. Behaviour is chosen by comparing type
 * with the constants on s.efg, and the inherited free and free2 arrays hold scratch state whose
 * meaning differs per type. tm counts frames since creation and drives most timelines, while ontm,
 * when non-negative, counts down to switching the effect off. Some effects spawn further effects
 * through s.efg.efc.
 */
using System;

public class Effect : SuperMove
{

	/// <summary>
	/// tm is frames run since init; ontm is the remaining lifetime, with -1 meaning none; h is the
	/// height used when efset is 1, which run() handles once and then clears.
	/// </summary>
	public int tm,ontm,w,h,efset;

/*--　Effect ----------*/
public void init() {
init2();
tm = 0;ontm = -1;
w = 40;h = 40;
efset = 0;
}
public void create() {
// FADE_IN takes its duration from type2 into free[0] and ontm, and switches off every active
// FADE_OUT, so no fade-out overlay stays drawn under it.
if (type == s.efg.FADE_IN) { free[0] = type2;ontm = free[0];for (int n = 0;n < s.efg.effect_max;n++) { if (s.efg.ef[n].on != 0 && s.efg.ef[n].type == s.efg.FADE_OUT) { s.efg.ef[n].on = 0; } } }
if (type == s.efg.FADE_OUT) { free[0] = type2;ontm = free[0]; }
// 24 frames matches the six 4-frame images draw() shows.
if (type == s.efg.BLOCKBREAK) { ontm = 24; }
// h sets how far above the ground top the effect's centre rests when efset snaps it.
if (type == s.efg.FLOWER) { h = 24; }
if (type == s.efg.GRASS) { h = 40; }
if (type == s.efg.CACTUS) { h = 40; }
if (type == s.efg.TREE) { h = 120; }
if (type == s.efg.MUSHROOM) { h = 40; }
if (type == s.efg.STUMP) { h = 76; }
if (type == s.efg.CACTUS2) { h = 40; }
}
public void destroy() { on = 0; }
public void run() {
if (on != 0) {
// Screen position is world position minus camera, plus half the screen, so an effect at the
// camera's x lands at dw/2.
int ex = (int)(x - s.cam.x + s.dw / 2),ey = (int)(y - s.cam.y + s.dh / 2);
if (type == s.efg.PLAYER_OUT) {
int mytm = 10;
// The hop starts at tm 10 with speed -7 and gains 0.32 per frame, capped at 10. It only moves
// while y stays within -180 to 525.
if (y <= 525F && y >= -180F) {
if (tm == mytm) { ay = -7F; }
if (tm >= mytm) {
ay += 0.320F; y += ay; if (ay >= 10F) { ay = 10F; }
}
}
if (tm == 0) { s.so.stop(s.so.se_box[5]); }
if (tm == 10) { s.so.se_play(4); }
// At tm 100 a 48-frame FADE_OUT is started.
if (tm == 100) { s.efg.efc(0,0,s.efg.FADE_OUT,48); }
}
if (type == s.efg.GOTOWARPBOX) {
if (tm == 0) { ay = -2.4F;this.free2[0] = 1F; }
if (tm == 60 && type2 == 0) { s.efg.efc(0,0,s.efg.FADE_OUT,48); s.waitactSet(2,66);s.so.bgm_chvol(-1,0,60); }
// Mode 2 places the player at this x at tm 80 and launches it upward with speed -21.
if (tm == 80 && type2 == 2) { s.pl.x = x; s.pl.on = 1; s.so.se_play(15);input.wait(30);s.pl.y -= 5F;s.pl.ay = -21F; }
if (tm >= 80) { destroy(); }
if (y <= 500F) {
y += ay; ay += s.gravity / 3F;
}
float vox1 = 1F,vox2 = 0.5F;
float mymx = free2[2];
// Eases x toward the target in free2[2] by 0.5 per frame, snapping to it once within 1.
if (x >= mymx + vox1) { x -= vox2; } else if (x <= mymx - vox1) { x += vox2; } else { x = mymx; }
free2[0] -= 0.008F;
}
if (type == s.efg.GAME_START) {
if (tm == 60) {
int soundch = 0;
// Channel 0 is reloaded only when a different track is loaded there; the track is then played.
if (s.so.load_num[soundch] != s.stagesoundtype) { s.so.bgm_load2(s.stagesoundtype,soundch); }
s.so.bgm_wait_play2(soundch,50);
}
if (tm > 300) { destroy(); }
}
if (type == s.efg.EXPLODE) {
// Two streams run during tm 0 to 30: every 4th frame spawns EXPLODEMINI1 and every 2nd spawns
// EXPLODEMINI2. Each lands at a random angle and a distance of 10 plus m.rand(80); y is subtracted
// so angles count upward.
for (int se = 0;se <= 1;se++) {
int wv = 4;
if (se == 1) { wv = 2; }
if (tm >= 0 && tm <= 30 && tm % wv == 0) {
int rx = (int)x, ry = (int)y;
int rnd = 10 + m.rand(80),rnd2 = m.rand(360);
float rox = rx + m.cos_r(rnd,rnd2),roy = ry - m.sin_r(rnd,rnd2);
// back() makes the next efc take a slot from the end of the pool.
s.efg.back();
int seefc = s.efg.EXPLODEMINI1; if (se == 1) { seefc = s.efg.EXPLODEMINI2; }
s.efg.efc((int)rox,(int)roy,seefc,0);
}
if (tm >= 400) { destroy(); }
}
}
if (type == s.efg.EXPLODEMINI1 || type == s.efg.EXPLODEMINI2 || type == s.efg.EXPLODEMINI3) {
if (tm >= 200) { destroy(); }
}
if (type == s.efg.WING) {
if (tm == 0) { ay = -9F;}
x += 2.3F;
y += ay;ay += s.gravity * 3 / 4;
if (tm == 70) { s.so.se_play(63); destroy(); }
}
if (type == s.efg.CEXPLODE) {
// free[0] is alpha, falling 4 per frame from 255 to zero after 64 frames. free2[0] is scale,
// growing by free2[1], which itself drops from 0.16 by 0.0024 per frame to zero; scale is capped
// at 8.
if (tm == 0) { free2[0] = 0.3F;free2[1] = 0.160F;free[0] = 255; }
free[0] -= 4; if (free[0] < 0) { free[0] = 0; }
free2[0] += free2[1];free2[1] -= 0.0024F;if (free2[1] < 0F) { free2[1] = 0F; }
if (free2[0] > 8F) { free2[0] = 8F; }
if (tm >= 300) { destroy(); }
}
if (type == s.efg.SHOCKWAVE) {
if (type2 == 0) {
// Mode 0 shrinks from scale 7.1 by 0.24 per frame, ending after about 29 frames. Mode 1 grows from
// 0.01 by 0.08 to 6.2 over about 78 frames.
if (tm == 0) { free2[0] = 6 + 1.1F;free[0] = 0; }
free2[0] -= 0.24F;
if (free2[0] < 0.1F) { free2[0] = 0.1F;destroy(); }
}
if (type2 == 1) {
if (tm == 0) { free2[0] = 0.01F;free[0] = 0; }
free2[0] += 0.080F;
if (free2[0] > 6.2F) { free2[0] = 6.2F;destroy(); }
}
}
if (type == s.efg.BOSSEXPLODE) {
// Both loop passes use the same 5-frame test, so two EXPLODEMINI3 pieces spawn on layer 1 every
// 5th frame up to tm 105. The sound plays on every 10th frame.
for (int se = 0;se <= 1;se++) {
int wv = 5;
if (tm >= 0 && tm <= 80 + 25 && tm % wv == 0) {
int rx = (int)x, ry = (int)y;
int rnd = 10 + m.rand(120),rnd2 = m.rand(360);
float rox = rx + m.cos_r(rnd,rnd2),roy = ry - m.sin_r(rnd,rnd2);
s.efg.back();
int seefc = s.efg.EXPLODEMINI3;
int rtn = s.efg.efc((int)rox,(int)roy,seefc,0);
s.efg.ef[rtn].layer = 1;
if (tm % (wv * 2) == 0) { s.so.se_play(91);s.so.se_wait(91,1); }
}
}
// A shockwave is added at tm 80 and a CEXPLODE at tm 140, both on layer 1.
if (tm == 80) { s.efg.back();int ef_num = s.efg.efc((int)x,(int)y,s.efg.SHOCKWAVE,0);s.efg.ef[ef_num].layer = 1; }
if (tm == 140) {
g.swing_set(1,12,60);
s.so.se_play(90);
s.efg.back();int ef_num = s.efg.efc((int)x,(int)y,s.efg.CEXPLODE,0);s.efg.ef[ef_num].layer = 1;
}
if (tm >= 400) { destroy(); }
}
if (type == s.efg.WATER1) {
// Gives a random sideways speed and an upward launch. The drop is removed once it is 40 px off
// either side of the screen or 30 px below it.
if (tm == 0) { ax = m.rand2(2.4F);ay = -7 - m.rand(7F); }
if (ex <= -40 || ex > s.dw + 40 || ey >= s.dh + 30) { destroy(); }
x += ax;y += ay;ay += s.gravity;
}
if (type == s.efg.SNOW) {
if (tm == 0) {
// Modes 99 and 10 keep the given position; other modes spawn above the screen around the camera.
if (type2 != 99 && type2 != 10) {
x = s.cam.x + 320 + m.rand2(400);
y = -40 - m.rand(80);
}
free[0] = m.rand(1);
// free2[0] is speed, free2[1] is heading in degrees near 225, free2[2] is draw scale, and free2[3]
// is rotation, which turns by the speed each frame.
free2[0] = 1.6F + m.rand2(0.4F);
free2[1] = 225 + m.rand2(16);
free2[2] = 0.2F + m.rand(0.4F);
free2[3] = free2[1];
// Mode 99 becomes 0 so draw() adds the 120 transparency; mode 10 doubles speed and heads near 315
// degrees.
if (type2 == 99) { type2 = 0; }
if (type2 == 10) { free2[0] *= 2F;free2[1] = 360 - 45 + m.rand2(16); }
}
x += m.cos_r(free2[0],free2[1]);
y += m.sin_r(free2[0],free2[1]);
free2[3] -= free2[0];
if (y >= 360F + 160F) { destroy(); }
// A flake that leaves the 640-wide view by 40 px is moved 720 px to the other side.
if (ex < -40) { x += 360 * 2; }
if (ex > 640 + 40) { x -= 360 * 2; }
}
if (type == s.efg.LIFTBREAK) {
// Mode 1 mirrors the horizontal speed, and draw() mirrors the image to match.
if (tm == 0) { ax = -2F;ay = -5F;if (type2 == 1) { ax *= -1; } }
if (y >= 1000F) { destroy(); }
x += ax; y += ay; ay += s.gravity;
}
if (type == s.efg.SNOWBREAK) {
// Modes -2 and 2 are halved to -1 and 1 and get a higher launch of -7.
if (tm == 0) { ax = -2F; ay = -5F; if (type2 == -2 || type2 == 2) { type2 /= 2; ay = -7F; } if (type2 == 1) { ax *= -1; } }
if (y >= 1000F) { destroy(); }
x += ax; y += ay; ay += s.gravity;
}
if (type == s.efg.GOALBREAK) {
if (tm == 0) { ax = 3F;ay = -5F; }
if (y >= 1000F) { destroy(); }
x += ax; y += ay; ay += s.gravity;
}
if (type == s.efg.SAVEPOINT) {
// Rises 0.5 px per frame for 96 frames through the ontm countdown.
if (tm == 0) { this.ontm = 96; }
y -= 0.5F;
}
// While free[2] is at least 1, ontm is raised to cancel this frame's decrement. This holds the
// fade-in at full black, and draw2 forces alpha 255 meanwhile.
if (type == s.efg.FADE_IN && free[2] >= 1) { free[2]--;ontm++; }
// Keeping ontm at 2 before the decrement leaves it at 1, so a fade-out never removes itself and
// stays at full black.
if (type == s.efg.FADE_OUT && ontm <= 1) { ontm = 2; }
if (type == s.efg.GETDAMAGE) {
y -= 0.8F;
if (tm >= 12 * 8) { destroy(); }
}
if (type == s.efg.BOSSLIFE) {
// free[1] is the bar length in px. From tm 21 to 110 it grows 4 every 3rd frame with a tick sound,
// reaching 120. From tm 120 it tracks the enemy in free[0] as 120 × hp / hp_max, so 5 of 10 hp
// gives 60.
if (tm == 0) { free[1] = 0; }
if (tm >= (15 + 6) && tm <= 110) {
if (tm % 3 == 0) {
s.so.se_play(16); s.so.se_wait(16,0);
free[1] += 4;
}
}
if (tm >= 120 && free[0] >= 0 && free[0] < s.eng.enemy_max) {
free[1] = 12 * 10 * s.eng.en[free[0]].hp / s.eng.en[free[0]].hp_max;
}
if (s.eng.en[free[0]].on == 0) { destroy(); }
}
if (type == s.efg.STAFFROLE) {
y -= 0.5F;
}
if (type == s.efg.BattleChara1 || type == s.efg.BattleChara2 || type == s.efg.BattleChara3) {
if (type == s.efg.BattleChara1 && type2 == 0) { free[2] = 255; }
// free[4] is a slide-in offset, 240 at tm 0 and falling 8 per frame to 0 at tm 30. free[0] counts
// frames for the mode steps, free[1] counts down a blink, and free[2] is alpha.
if (tm <= 30) { free[4] = -(tm - 30) * 8; }
if (type2 == -1) {
free[2] += 8; if (free[2] > 255) { free[2] = 255; }
}
// Mode 1 steps back 10 px at frame 20 and returns at frame 80.
if (type2 == 1) {
int wv = 10;
if (free[0] == 20) { x -= wv; }
if (free[0] == 80) { x += wv; }
}
if (type2 == 2) { free[2] -= 8; if (free[2] < 0) { free[2] = 0; } }
if (type2 == 6) {
if (free[0] <= 160) { x -= 1.20F; }
// Mode 6 saves the start y in free[2] and traces a half sine of height 30 over frames 0 to 30. It
// then launches at -16, clamping ay at 0 so the rise slows to a stop, while x drifts left 1.2 per
// frame through frame 160.
if (free[0] == 0) { free[2] = (int)y; s.so.se_play(0); }
if (free[0] <= 30) {
y = free[2] + m.sin_r(30F,free[0] * 180 / 30);
} else if (free[0] <= 160) {
if (free[0] == 31) { ay = -10F - 6F; s.so.se_play(60); }
y += ay;ay += s.gravity;
if (ay > 0F) { ay = 0F; }
}
}
if (type2 == 9) {
// Mode 9 drops from y -112 at 11 px per frame. It then moves 6 px right per frame on a sine arc of
// radius 120 about y 320, and is fixed at (510, 320) on frame 90.
if (free[0] == 0) { x = 130F; y = -112F; }
if (free[0] <= 30) { y += 11F; }
if (free[0] == 30) { s.so.se_play(6); }
if (free[0] >= 31 && free[0] <= 89) {
x += 6F;
y = 320F + m.sin_r(120F,(free[0] - 31 + 12) * 180 / 70);
}
if (free[0] == 90) { x = 510F; y = 320F; }
}
free[0] += 1; if (free[1] >= 1) { free[1] -= 1; }
}
if (type == s.efg.BattleChara4) {
if (type2 == 10) {
int wv = 10;
if (free[0] == 20) { x += wv; }
if (free[0] == 80) { x -= wv; }
}
if (tm <= 30) { free[4] = -(tm - 30) * 8; }
free[0] += 1; if (free[1] >= 1) { free[1] -= 1; }
}
if (type == s.efg.BattleTHROWBOMB) {
if (tm == 0) { ay = -7F; }
x -= 6.8F;
y += ay;ay += 0.35F;
if (tm >= 56) { destroy(); }
}
if (type == s.efg.BattleLASER) {
if (tm == 0) { free2[0] = 12F;free2[2] = 1F;free2[3] = free2[1]; }
x += m.cos_r(free2[0],free2[1]);
y += m.sin_r(free2[0],free2[1]);
if (x >= 1000F) { destroy(); }
}
// Finds the first active earth piece with uptype 0, type at most 1 and traptype 0 whose span,
// inset 6 px each side, contains x and whose top is below y. The effect's centre is then rested
// h/2 above that top; for example, top 300 and h 40 give y 280. With no match the effect is
// removed.
if (efset == 1) {
int islabel = 0;
for (int i = 0;i < s.eg.earth_max;i++) {
if (s.eg.ea[i].on != 0 && s.eg.ea[i].uptype == 0 && s.eg.ea[i].type <= 1 && s.eg.ea[i].traptype == 0) {
int efx = (int)x, efy = (int)y;
int eax = (int)s.eg.ea[i].x,eay = (int)s.eg.ea[i].y,eaw = s.eg.ea[i].w;
int voy = 0,xw = 6;
if (efx >= eax + voy + xw && efx <= eax + eaw - voy - xw && efy < eay) {
y = eay - h / 2;
islabel = 1;
break;
}
}
}
if (islabel == 0) {
y = 10000F; destroy();
}
efset = 0;
}

// ontm is decremented before the test, so ontm 24 set in create() ends the effect on the 24th run.
tm++ ;if (ontm >= 0) { ontm-- ; }
if (ontm == 0) { destroy(); }
}
}
public void draw() {
if (on != 0) {
int ex = (int)(x - s.cam.x + s.dw / 2),ey = (int)(y - s.cam.y + s.dh / 2);
if (type == s.efg.BLOCKBREAK) {
// Six images of four frames each cover the 24-frame lifetime.
int gnum = tm / 4;
if (gnum < 6) { g.drawImage(im.img[7][11][gnum],ex + 20,ey + 20,0.7F,0F); }
}
if (type == s.efg.WATER1) { g.setClear(210); g.drawImage(im.img[0][15][0],ex,ey,0.7F,0F);g.setClearre(); }
if (type == s.efg.SNOW) {
if (type2 == 0) { g.setClear(120); }
g.drawImage(im.img[7][5 + free[0]][0],ex,ey,free2[2],free2[3]);
if (type2 == 0) { g.setClearre(); }
}
if (type == s.efg.LIFTBREAK) {
int voy = -30;
if (type2 == 1) { voy *= -1;g.turn(); }
g.drawImage(im.img[4][1][0],ex,ey,1.0F,voy);
g.turnre();
}
if (type == s.efg.SNOWBREAK) {
g.drawImage(im.img[0][16][0],ex,ey,1.0F,0F);
}
if (type == s.efg.GOALBREAK) {
g.drawImage(im.img[3][5][0],ex,ey,1.0F,0F);
}
if (type == s.efg.SAVEPOINT) {
g.sc(255); g.str2("せーぶぽいんと！",ex,ey);
}
// These four values pick im.img[drawdata][drawtype][drawimgnum] for the single mirrored draw
// below. drawon stays 0 once an animation runs out of images.
int drawon = 0,drawdata = 6,drawtype = 1,drawimgnum = 0;
if (type == s.efg.EXPLODEMINI1) {
// MINI1 shows 6 images of 6 frames each, MINI2 shows 10 of 2, and MINI3 shows 12 of 2 at 224
// transparency.
int eftm = tm / 6;
if (eftm < 6) { drawon = 1;drawdata = 7;drawtype = 0;drawimgnum = eftm; }
}
if (type == s.efg.EXPLODEMINI2) {
int eftm = tm / 2;
if (eftm < 10) { drawon = 1;drawdata = 7;drawtype = 1;drawimgnum = eftm; }
}
if (type == s.efg.EXPLODEMINI3) {
int eftm = tm / 2;
if (eftm < 12) { drawon = 1;drawdata = 7;drawtype = 2;drawimgnum = eftm; }
}
if (type == s.efg.WING) {
drawon = 1;drawdata = 6;drawtype = 0;drawimgnum = 1;
}
if (type == s.efg.CEXPLODE) { g.setClear(free[0]); g.drawImage(im.img[7][3][0],ex,ey,free2[0]); g.setClearre(); }
if (type == s.efg.SHOCKWAVE) {
g.setClear(96);
if (type2 == 1) { int sfcs = 160 - tm * 3;if (sfcs <= 0) { sfcs = 0; }g.setClear(sfcs); }
g.drawImage(im.img[7][4][0],ex,ey,free2[0]); g.setClearre();
}
if (type == s.efg.FLOWER) { drawon = 1;drawdata = 6;drawtype = 0;drawimgnum = 0;ey += 6 * 12 / 12; }
if (type == s.efg.GRASS) { drawon = 1;drawdata = 6;drawtype = 0;drawimgnum = 1; }
if (type == s.efg.CACTUS) { drawon = 1;drawdata = 6;drawtype = 0;drawimgnum = 2; ey += 6 * 12 / 12; }
if (type == s.efg.TREE) { drawon = 1;drawdata = 6;drawtype = 0;drawimgnum = 3; ey += 2 * 12 / 12; }
if (type == s.efg.MUSHROOM) { drawon = 1;drawdata = 6;drawtype = 1;drawimgnum = 0;ey += 8 * 12 / 12 + 6 * 12 / 12; }
if (type == s.efg.STUMP) { drawon = 1;drawdata = 6;drawtype = 1;drawimgnum = 1;ey += 8 * 12 / 12 + 2 * 12 / 12; }
if (type == s.efg.CACTUS2) { drawon = 1;drawdata = 6;drawtype = 1;drawimgnum = 2; ey += 6 * 12 / 12; }
if (type == s.efg.EXPLODEMINI3) { g.setClear(224); }
if (drawon == 1) { g.drawturnImage(im.img[drawdata][drawtype][drawimgnum],ex,ey); }
if (type == s.efg.EXPLODEMINI3) { g.setClearre(); }
int agn = 1;
// The sprite is hidden while the free[1] blink countdown is in 3 to 6 or 15 to 18, giving two
// flickers.
if ((free[1] >= 3 && free[1] <= 6) || (free[1] >= 15 && free[1] <= 18)) { agn = 0; }
if (agn == 1) {
if (type == s.efg.BattleChara1 && s.an.bchara_hp[0] >= 1) { g.setClear(free[2]);g.drawturnImage(im.img[0][0][0],ex + free[4],ey);g.setClearre(); }
if (type == s.efg.BattleChara2 && s.an.bchara_hp[1] >= 1) { g.drawImage(im.img[2][1][0],ex + free[4],ey); }
if (type == s.efg.BattleChara3 && s.an.bchara_hp[2] >= 1) { g.drawImage(im.img[2][3][0],ex + free[4],ey); }
if (type == s.efg.BattleChara4 && s.an.bchara_hp[3] >= 1) { g.drawturnImage(im.img[2][22][0],ex - free[4] - 20,ey); }
}
// Cycles four images, each shown for 6 frames of a 24-frame loop.
if (type == s.efg.BattleTHROWBOMB) { drawtype = tm % (24 * 12 / 12) / (6 * 12 / 12); g.drawImage(im.img[2][16 + 2 * 7][drawtype],ex,ey); }
if (type == s.efg.BattleLASER) { g.drawImage(im.img[7][7][0],ex,ey); }
if (type == s.efg.BattleSPARK) {
// Tints the screen on frames 1 to 4 and 7 to 9, then ends at frame 12.
if ((tm >= 1 && tm <= 4) || (tm >= 7 && tm <= 9)) { g.setClear(64); g.sc(60,120,240);g.drawRect(0,0,640,360,0,1);g.setClearre(); }
if (tm >= 12) { destroy(); }
}
if (type == s.efg.GETDAMAGE) {
g.sc(240); g.str2("" + free[0],ex,ey);
if (type2 == 1) { g.sc(60,240,60);g.str("" + free[0],ex,ey); }
}
if (type == s.efg.BOSSLIFE) {
g.sc(240);g.setfont(4);
int lpx = 500;
string bstr = "";
if (s.stage == 8) { bstr = s.enemyname[1]; }
if (s.stage == 9) { bstr = s.enemyname[0]; }
if (s.stage == 11) { bstr = s.enemyname[2]; }
if (s.stage == 10) { bstr = s.enemyname[3]; }
g.str(bstr,lpx,10F + 2.0F);
g.drawImage(im.img[7][9][0],lpx + 60,24 + 22);
int lx = 4;
// Draws one bar segment per 4 px of free[1].
for (int j = 1;j <= free[1];j += lx) { g.drawImage2(im.img[7][10][0],lpx + j,15 + 24); }
g.setfont(0);
}
if (type == s.efg.PLAYER_OUT) {
if (s.pl.inversion == -1) { g.turn(); }
g.drawImage(im.img[0][4][0],ex,ey - 2 * 2,1.0F,0F);
g.turnre();
}
if (type == s.efg.GOTOWARPBOX && tm <= 60) {
if (s.pl.inversion == -1) { g.turn(); }
g.drawImage(im.img[0][0][0],ex,ey - 2 * 2,free2[0]);
g.turnre();
}
if (type == s.efg.STAFFROLE) {
g.setfont(3);g.sc(255);
int llen = 60;
// Draws 90 lines spaced 36 px apart, scrolling with ey.
for (int j = 0;j < 90;j++) { g.str(s.staffrolestr[j],llen,ey + 18 * j * 2); }
g.setfont(0);
}

}
}
/// <summary>
/// Screen-space overlays, drawn in a separate pass from draw().
/// </summary>
public void draw2() {
if (on != 0) {
if (type == s.efg.FADE_IN && free[0] > 0) {
// Fade-in alpha is ontm over the duration: with 48, ontm 24 gives 127. The first frames are forced
// opaque.
int fcls = ontm * 255 / free[0];
if (tm <= 2) { fcls = 255; }
if (fcls < 0) { fcls = 0; }if (fcls > 255) { fcls = 255; }
if (free[2] >= 1) { fcls = 255; }
g.setClear(fcls);g.sc(0);
g.drawRect(0,0,s.dw,s.dh,0,1);
g.setClearre();
}
if (type == s.efg.FADE_OUT && free[0] > 0) {
// Fade-out alpha rises toward 255 as ontm falls to 1: with 48, ontm 47 gives 255 - 244 = 11.
int fcls = 255 - (ontm - 1) * 255 / free[0];
if (fcls < 0) { fcls = 0; }if (fcls > 255) { fcls = 255; }
g.setClear(fcls);g.sc(0);
g.drawRect(0,0,s.dw,s.dh,0,1);
g.setClearre();
}
if (type == s.efg.BattleFADE) {
float scx = (0.010F + (0.200F * tm)),scy = -tm * 4;
g.sc(0);
g.drawImage(im.img[7][8][0],320,240,scx,scy);
if (tm >= 100) { destroy(); }
}
if (type == s.efg.FLASHFADE) {
// Fades to white at 3 per step, opaque by tm 85. From tm 120 the colour darkens 3 per step toward
// black.
if (tm >= 0 && tm < 120) {
int cls = 0 + tm * 3; if (cls < 0) { cls = 0; }if (cls > 255) { cls = 255; }
g.setClear(cls);g.sc(255);
g.drawRect(0,0,s.dw,s.dh,0,1);
g.setClearre();
}
if (tm >= 120 && tm < 230) {
int cls = 255 - (tm - 120) * 3; if (cls < 0) { cls = 0; }if (cls > 255) { cls = 255; }
g.sc(cls);
g.drawRect(0,0,s.dw,s.dh,0,1);
}
}
if (type == s.efg.GAME_START) {
int cls = 255;
// Fades in over 24 frames, holds, fades out from tm 84 and ends at tm 108.
if (tm <= 24) { cls = tm * 255 / 24; }
if (tm >= 84) { cls = 255 - (tm - 84) * 255 / 24; }
if (tm >= 84 + 24) { destroy(); }
if (cls < 0) { cls = 0; }if (cls > 255) { cls = 255; }
g.setClear(cls);
int exx = 240,eyy = 280;
g.drawImage(im.img[0][0][0],exx,eyy,1.0F,0F);
string stgstr = "ステージ " + s.stage;
// Internal stage numbers are mapped to the numbers shown on screen.
if (s.stage == 9) { stgstr = "ステージ 3"; }
if (s.stage == 3) { stgstr = "ステージ 4"; }
if (s.stage == 4) { stgstr = "ステージ 5"; }
if (s.stage == 8) { stgstr = "ステージ 6"; }
if (s.stage == 5) { stgstr = "ステージ 7"; }
if (s.stage == 6) { stgstr = "ステージ 8"; }
if (s.stage == 11) { stgstr = "ステージ 9"; }
if (s.stage == 10) { stgstr = "ステージ 10"; }
g.sc(255);g.setfont(4);
g.str2(stgstr,exx,eyy - 130);
g.str2(" × " + s.life,exx + 60,eyy + 10);
g.setfont(0);
g.setClearre();
}
}
}

}
