/*
 * Turns saved clear progress into running stage totals per area, and converts between a whole-run
 * stage position and an area-plus-offset code. getMatchResult fills the opponent's data and calls
 * makeFreeArea in mode 2; both converters rely on those running totals.
 */
using UnityEngine;
using UnityEngine.UI;



public partial class gameMain:ascPre{



public void getMatchResult(){
  if((cobaResult&128)!=0){
      vsMaster=true;
  }else{
      vsMaster=false;
  }
  gameType|=8192;
  vsChara[1]=aiteChara;
  vsName[1]=aiteName;
  makeFreeArea(limStage,2);
  for(var tmp=0;tmp<16;tmp++)
    recordData[240+tmp]=encoInt(int.Parse(aiteItem.Substring(tmp*2,2)));
}


public void makeFreeArea(int[] lims,int sw){//ステージを解除数に応じてプレイ可能面を増やす
  int areaNo;
  int cnt=recordData[15];//解除済みのエリア数
  for(int tmp=0;tmp<4;tmp++){
  int max;
    if(cnt>=tmp){
      max=recordData[16+tmp];//最大クリア位置＝進行度格納用レジスタ16-19から取る
    }else{
      max=sw!=0 ? -1 : 0;
    }
    if(sw==2){//online対戦中に限り
      if((aiteOpen>=tmp)&&(aiteMax[tmp]>max)){max=aiteMax[tmp];}//相手の方が進んでいた場合は、その進行度を採用
    }
    lims[tmp]=sw!=0 && max!=240 ? max+1 :max;
  }
  if(sw>0 && SEB[8]>0){
    lims[0]=240;
    lims[1]=240;
    lims[2]=0;
    lims[3]=0;
  }
  if(sw>0){
    lims[2]=0;
    lims[3]=0;
    if(lims[0]<12)lims[0]=12;
  }
  areaNo=0;
  for(int tmp=0;tmp<4;tmp++){
    // Running sum, so 12,5,0,0 becomes 12,17,17,17.
    areaNo+=lims[tmp];lims[tmp]=areaNo;
  }
}


public int decodeZstage(int[] lims,int dt){  //dt=全エリア通し位置を個々のエリアとその位置情報に変換
  for(int tmp=0;tmp<4;tmp++){
    if(dt<lims[tmp]){
      if(tmp==0) return dt;
      // The area goes in the high 16 bits: with totals 12,17, dt 14 gives 0x10000+2.
      return tmp*0x10000+dt-lims[tmp-1];
    }
  }
  return 0;
}
public int codeZstage(int co,int dt){
  if(co==0)return dt;
  // This is the reverse of decodeZstage and reads limStage.
  return limStage[co-1]+dt;
}
}
