/// <summary>
/// Spawns an entry through s.eng.enc when its camera-relative x enters a strip just past the screen
/// edge that s.cam.inversion faces, or lies within 0..640 on the first two updates, then frees the
/// index once that entry turns off.
/// </summary>
public class AEnemy : SuperMove{
	private int tm,apnum,apflag;

	public void init(){
		init2();
		tm=0;
		apnum=-1;apflag=0;
	}

	public void create(){
	}

	public void run(){
		int h;
		if(on!=0){
			h=(int)(x-s.cam.x+s.dw/2);
			int dy=(int)(y-s.cam.y+s.dh/2);
			if((h>=-80 && h<=-40 && s.cam.inversion==-1) ||
				(h>=680 && h<=720 && s.cam.inversion==1)){
				if(apflag==0){
					apflag=1;
					apnum=s.eng.enc((int)x,(int)y,type,type2);
					if(s.cam.inversion==-1)
						s.eng.en[apnum].inversion=1;
				}
			}
			if(h>=0 && h<=640 && tm<=1){
				tm=2;
				apflag=1;
				apnum=s.eng.enc((int)x,(int)y,type,type2);
			}
			if(apflag==1 && apnum>=0 && s.eng.en[apnum].on==0){
				apflag=0;
				apnum=-1;
			}
			// Caps the counter so it cannot overflow.
			if(tm<=10000000){
				tm++;
			}
		}
	}

	public void draw(){
		int h;
		if(on!=0){
			h=(int)(x-s.cam.x+s.dw/2);
			int dy=(int)(y-s.cam.y+s.dh/2);
			if(type==s.eng.ZIEN){
				g.sc(60,60,60);
				g.drawRect(h,dy,40,40,1,0);
			}
		}
	}
}
