using DxLibDLL;

/// <summary>
/// The stage background: the two 32-frame strips that Stage loads with im.shortload, laid side by
/// side and repeated across the screen, the far one scrolling at a quarter and the near one at half
/// the camera's speed. It paints the whole screen, which nothing else clears during play.
/// </summary>
public class BackGroundGroup {
	Misc m;
	MainCanvas g;
	ImageSave im;
	Input input;
	Summary s;

	public void set(Misc m, MainCanvas g, ImageSave im, Input input, Summary s) {
		this.m = m;
		this.g = g;
		this.im = im;
		this.input = input;
		this.s = s;
	}

	public void init() {
	}

	public void run() {
	}

	public void draw() {
		g.sc(0);
		g.drawRect(0, 0, s.dw, s.dh);
		for (int l = 0; l <= 1; l++) {
			int fw, fh;
			DX.GetGraphSize(im.shortimg[0][l][0], out fw, out fh);
			if (fw <= 0) {
				continue;
			}
			int width = fw * 32;
			int scroll = (int)(s.cam.x * (l + 1) / 4) % width;
			for (int x = -scroll; x < s.dw; x += width) {
				for (int i = 0; i < 32; i++) {
					if (x + i * fw > -fw && x + i * fw < s.dw) {
						g.drawImage2(im.shortimg[0][l][i], x + i * fw, 0);
					}
				}
			}
		}
	}
}
