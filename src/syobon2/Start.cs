/*
 * Entry point: asks whether to run full screen, sets DxLib's graphics mode, window and archive
 * key, initializes it, runs MainFrame.strun until it returns, then shuts DxLib down; Cancel quits
 * before any DxLib call.
 */
using System;

namespace syobon2{
	class Start{
		static void Main(string[] args){
		  int high=1;
		  int sok=0;
		  int wm=1;
		  int tf=0;
		  if(high==1)
		    tf=init_dialog();
		  if(tf==2)
		    return;

		  string s="ARCHIVE_KEY_PLACEHOLDER";
		  if(high==1)
		    DxLibDLL.DX.SetGraphMode(640,480,32);
		  else
		    DxLibDLL.DX.SetGraphMode(640,480,16);
		  // Only Yes (tf 1) skips windowed mode, leaving DxLib's default full screen.
		  if(tf!=1)
		    DxLibDLL.DX.ChangeWindowMode(wm);
		  DxLibDLL.DX.SetOutApplicationLogValidFlag(sok);
		  DxLibDLL.DX.SetWindowText("エリィのアクション 体験版");
		  DxLibDLL.DX.SetBasicBlendFlag(wm);
		  DxLibDLL.DX.SetWindowSizeChangeEnableFlag(wm);
		  // The archive key is the literal above with "r" appended.
		  s+="r";
		  DxLibDLL.DX.SetDXArchiveKeyString(s);
		  // Every setting call above must come before this; on failure it exits without calling
		  // DxLib_End.
		  if(DxLibDLL.DX.DxLib_Init()==-1)
		    return;
		  DxLibDLL.DX.SetDrawScreen(DxLibDLL.DX.DX_SCREEN_BACK);
		  MainFrame m=new MainFrame();
		  m.strun();
		  DxLibDLL.DX.DxLib_End();
		}

		static int init_dialog(){
		  int tf;
		  tf=0;
		  System.Windows.Forms.DialogResult res = 
		    System.Windows.Forms.MessageBox.Show("フルスクリーンにしますか？", 
							 "エリィのアクション 画面確認", 
							 System.Windows.Forms.MessageBoxButtons.YesNoCancel, 
							 System.Windows.Forms.MessageBoxIcon.Exclamation, 
							 System.Windows.Forms.MessageBoxDefaultButton.Button2);
		  if(res==System.Windows.Forms.DialogResult.Yes)
		    tf=1;
		  else if(res==System.Windows.Forms.DialogResult.No)
		    tf=0;
		  else if(res==System.Windows.Forms.DialogResult.Cancel)
		    tf=2;
		  return tf;
		}
	}
}
