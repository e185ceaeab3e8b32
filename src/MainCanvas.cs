using DxLibDLL;

/// <summary>
/// All drawing, on the library's calls: colour, fonts and text, images (centred, top-left, mirrored,
/// scaled and rotated, parts), shapes, blending, brightness, the clip area and the screen shake.
/// </summary>
public class MainCanvas {
	int[] font = new int[5];
	int font_num;
	uint color;
	int turn_flag;
	// Screen shake: style, strength, frames left and length, and this frame's offset.
	int swing_type, swing_power, swing_tm, swing_max, sx, sy;

	public void init() {
		int[] size = { 16, 20, 16, 32, 24 };
		for (int i = 0; i < font.Length; i++) {
			font[i] = DX.CreateFontToHandle(null, size[i], 3);
		}
		font_num = 0;
		sc(255);
		turn_flag = 0;
		swing_tm = 0;
		sx = 0;
		sy = 0;
		setClearre();
		setBrightre();
	}

	// Advances the shake: its strength falls to 0 over its frames and flips side every frame.
	public void run() {
		sx = 0;
		sy = 0;
		if (swing_tm > 0) {
			int p = swing_power * swing_tm / swing_max * (swing_tm % 2 == 0 ? 1 : -1);
			if (swing_type == 1) {
				sx = p;
			}
			sy = p;
			swing_tm--;
		}
	}
	// type 1 shakes both ways, type 2 only up and down.
	public void swing_set(int type, int power, int frames) {
		swing_type = type;
		swing_power = power;
		swing_tm = frames;
		swing_max = frames;
	}

	public void sc(int gray) {
		sc(gray, gray, gray);
	}
	public void sc(int r, int g, int b) {
		color = DX.GetColor(r, g, b);
	}

	public void setfont(int n) {
		font_num = n;
	}
	public void str(string str, float x, float y) {
		DX.DrawStringToHandle((int)x + sx, (int)y + sy, str, color, font[font_num]);
	}
	// The same text with a dark shadow under it.
	public void str2(string str, int x, int y) {
		DX.DrawStringToHandle(x + 1 + sx, y + 1 + sy, str, DX.GetColor(0, 0, 0), font[font_num]);
		this.str(str, x, y);
	}

	public int load_image(string path) {
		return DX.LoadGraph(path);
	}
	public int split_image(int h, int x, int y, int w, int hh) {
		return DX.DerivationGraph(x, y, w, hh, h);
	}
	public void delete_graph(int h) {
		DX.DeleteGraph(h);
	}

	public void turn() {
		turn_flag = 1;
	}
	public void turnre() {
		turn_flag = 0;
	}
	// Centred on x,y.
	public void drawImage(int h, int x, int y) {
		drawImage(h, x, y, 1.0F, 0F);
	}
	public void drawImage(int h, int x, int y, float scale) {
		drawImage(h, x, y, scale, 0F);
	}
	public void drawImage(int h, int x, int y, float scale, float deg) {
		DX.DrawRotaGraph(x + sx, y + sy, scale, deg * System.Math.PI / 180, h, 1, turn_flag);
	}
	// Top-left at x,y.
	public void drawImage2(int h, int x, int y) {
		if (turn_flag != 0) {
			DX.DrawTurnGraph(x + sx, y + sy, h, 1);
		} else {
			DX.DrawGraph(x + sx, y + sy, h, 1);
		}
	}
	public void drawturnImage(int h, int x, int y) {
		DX.DrawRotaGraph(x + sx, y + sy, 1.0, 0, h, 1, 1);
	}
	// The part of the image between corners (x1,y1) and (x2,y2), placed as it lies in the image
	// drawn with its top-left at x,y; turn() mirrors the part in place.
	public void drawrectImage(int h, int x, int y, int x1, int y1, int x2, int y2) {
		DX.DrawRectGraph(x + x1 + sx, y + y1 + sy, x1, y1, x2 - x1, y2 - y1, h, 1, turn_flag);
	}

	// Filled, top-left at x,y.
	public void drawRect(int x, int y, int w, int h) {
		drawRect(x, y, w, h, 0, 1);
	}
	// center 1: x,y is the centre. fill 0: the outline only.
	public void drawRect(int x, int y, int w, int h, int center, int fill) {
		if (center == 1) {
			x -= w / 2;
			y -= h / 2;
		}
		DX.DrawBox(x + sx, y + sy, x + w + sx, y + h + sy, color, fill);
	}
	public void drawTriangle(int x1, int y1, int x2, int y2, int x3, int y3, int fill) {
		DX.DrawTriangle(x1 + sx, y1 + sy, x2 + sx, y2 + sy, x3 + sx, y3 + sy, color, fill);
	}

	public void setClear(int alpha) {
		DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, alpha);
	}
	public void setClearre() {
		DX.SetDrawBlendMode(DX.DX_BLENDMODE_NOBLEND, 0);
	}
	public void setBright(int n) {
		DX.SetDrawBright(n, n, n);
	}
	public void setBrightre() {
		DX.SetDrawBright(255, 255, 255);
	}
	// Clip area given by its corners.
	public void setdrawarea(int x1, int y1, int x2, int y2) {
		DX.SetDrawArea(x1, y1, x2, y2);
	}
}
