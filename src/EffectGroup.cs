/// <summary>
/// Owns a fixed pool of 256 Effect objects and drives them each frame. set() must come before
/// init(), which builds every slot with the shared references; run(), draw() and draw2() then walk
/// all slots in index order. effectCreate reuses the first switched-off slot, or the last one after
/// back(), and returns its index.
/// </summary>
public class EffectGroup
{

     Misc m;
     MainCanvas g;
     ImageSave im;
     Summary s;
	Input input;
     int back_flag;
     private static int effect_maxs = 256;

     public int effect_max = effect_maxs;
     public Effect[] ef = new Effect[effect_maxs];

     public int BLOCKBREAK = 1;
     /// <summary>
     /// Type codes compared against Effect.type; they are instance fields that Effect reads through
     /// s.efg.
     /// </summary>
     public int EXPLODE = 50,EXPLODEMINI1=51,EXPLODEMINI2=52,EXPLODEMINI3=61,CEXPLODE=80,SHOCKWAVE=81,BOSSEXPLODE=90;
     public int WATER1 = 1010, SNOW = 1020;
     public int LIFTBREAK = 1200, GOALBREAK = 1201, SNOWBREAK = 1202;
     public int FLOWER = 5100, GRASS = 5101, CACTUS = 5102, TREE = 5103, MUSHROOM = 5110, STUMP = 5111, CACTUS2 = 5112;
     public int WING = 9000;
     public int SAVEPOINT = 10010;
     public int FADE_OUT = 10020, FADE_IN = 10030,FLASHFADE=10040;
     public int PLAYER_OUT = 20000,GOTOWARPBOX=20001, GAME_START = 25000;
     public int GETDAMAGE = 30001;
     public int BattleChara1 = 42001, BattleChara2 = 42002, BattleChara3 = 42003, BattleChara4 = 42004,
     BattleTHROWBOMB = 42020, BattleSPARK = 42100, BattleLASER = 42101, BattleFADE = 42102;
     public int BOSSLIFE = 44000;
     public int EFSET = 9998;
     public int STAFFROLE = 60000;


/*--　EffectGroup ----------*/
public void set(Misc m, MainCanvas g, ImageSave im, Input input,Summary s) {
this.m=m; this.g=g; this.im=im;
this.s=s; this.input=input;
}
public void init() {
for (int h = 0;h < effect_max;h++) {
ef[h] = new Effect();
ef[h].set(m,g,im,input,s);
ef[h].init();
}
}
public void run() {
for (int h = 0;h < effect_max;h++) {
ef[h].run();
}
}
/// <summary>
/// Advances only FADE_OUT effects, so a fade can continue in a frame where run() is not called.
/// </summary>
public void run3() {
for (int h = 0;h < effect_max;h++) {
if (ef[h].type == s.efg.FADE_OUT) { ef[h].run(); }
}
}
public void draw() {
for (int h = 0;h < effect_max;h++) {
ef[h].draw();
}
}
public void draw2() {
for (int h = 0;h < effect_max;h++) {
ef[h].draw2();
}
}
/// <summary>
/// The flag applies to the next effectCreate only, which clears it.
/// </summary>
public void back() { back_flag = 1; }
public int efc(int x,int y,int type,int type2) { return effectCreate(x,y,type,type2); }
public int effectCreate(int x,int y,int type,int type2) {
int h = 0,slot = 0;
for (h = 0;h < effect_max;h++) {
slot = h;
if (back_flag == 1) { slot = (effect_max - h) - 1; }
// A reused slot is reset by init() and given its position and types before create(), which reads
// them.
if (ef[slot].on == 0) {
ef[slot].init();
ef[slot].on = 1;
ef[slot].x = x;
ef[slot].y = y;
ef[slot].type = type;
ef[slot].type2 = type2;
ef[slot].num = slot;
ef[slot].create();
break;
}
}
if (back_flag != 0) { back_flag = 0;return slot; }
return h;
}

}
