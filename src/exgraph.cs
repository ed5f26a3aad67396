using System.IO;
using UnityEngine;

/** class for drawing. */
public class exgraph : ascPre {
/** polygon triangles for font draw*/
  private int[] MF_TRIANGLES_F = {
    4,0,5, 5,0,1, 5,1,6, 6,1,2, 6,2,7, 7,2,3,
    8,4,9, 9,4,5, 9,5,10, 10,5,6, 10,6,11, 11,6,7,
    12,8,13, 13,8,9, 13,9,14, 14,9,10, 14,10,15, 15,10,11};
/** polygon triangles for edged font draw*/
  private int[] MF_TRIANGLES_E = {
    4,0,5, 5,0,1, 5,1,6, 6,1,2, 6,2,7, 7,2,3,
    8,4,9, 9,4,5, 10,6,11, 11,6,7,
    12,8,13, 13,8,9, 13,9,14, 14,9,10, 14,10,15, 15,10,11};

/**
 * Drawing image files
 * @param mat material to make polygon
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param u X-coordinate of necessary part of image file
 * @param v Y-coordinate of necessary part of image file
 * @param w width of required part
 * @param h height of required part
 * @param anc option of alignment and as on
 * <pre>
 * Alignment<
 *   0             left up
 *   1             left up-left
 *   2             left up-center
 *   1+2           left up-right
 *   4             left center-up
 *   1+4           left center-left
 *   2+4           left center-center
 *   1+2+4         left center-right
 *   8             left down-up
 *   1+8           left down-left
 *   2+8           left down-center
 *   1+2+8         left down-right
 *  Turn over<
 *   16            left-right inverted
 *   32            up-down reversal
 * </pre>
 * @param tw Drawing the display width on the screen,If not display sw to the size of the original
 * @param th height display on the screen, to the size of the original If not display sw
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void drawZoomImage(Material mat, float x, float y, float z, float u, float v, float w, float h,
                      int anc, float tw, float th, GameObject oya, GameObject[] droray, int st) {
    // Bit 128 switches the alignment rules below: when set, the sprite is positioned by its centre
    // and the quad is built centred, so the offsets are half sizes.
    bool cnct=((anc&128)!=0);
    tuneDroid(oya, droray, st, 0);
    droray[st].GetComponent<Renderer>().sharedMaterial=mat;
    // A zero source width means "use the whole texture"; tw is then taken from it only when the
    // caller also gave no display width.
    if(w==0 && mat.mainTexture!=null) {
      w=mat.mainTexture.width; h=mat.mainTexture.height;
      if(tw==0) {
        tw=w; th=h;
      }
    }else if(tw==0 && th==0) {
      tw=w; th=h;
    }
    // With no texture the quad uses a unit texture size and the full 0..1 UV range, so the size
    // arguments still set the on-screen size.
    if(mat.mainTexture!=null) {
      setSpriteTex(droray[st], tw, th, mat.mainTexture.width, mat.mainTexture.height,
                   u, v, w, h, cnct);
    }else {
      setSpriteTex(droray[st], tw, th, 1, 1, 0, 0, 1, 1, cnct);
    }
    // Centred case: bit 1 moves left by half, bit 2 leaves the centre on x, and neither bit moves
    // right by half, so x becomes the quad's centre. The y bits 4 and 8 work the same way.
    if(cnct) {
      if((anc&1)!=0) {
        x-=tw/2;
      }else if((anc&2)==0) {
        x+=tw/2;
      }
      if((anc&4)!=0) {
        y-=th/2;
      }else if((anc&8)==0) {
        y+=th/2;
      }
    }else {
      // Corner case: bit 1 is right-aligned (x minus the full width), bit 2 is centred, and
      // neither is left-aligned. Bits 4 and 8 do the same for y.
      if((anc&1)!=0) {
        x-=tw;
      }else if((anc&2)!=0) {
        x-=tw/2;
      }
      if((anc&4)!=0) {
        y-=th;
      }else if((anc&8)!=0) {
        y-=th/2;
      }
    }
    // Flipping by a negative scale mirrors the quad about its own origin. For a corner-anchored
    // quad that moves it one full size the other way, so x and/or y are pushed back by tw/th. A
    // centred quad needs no correction.
    if((anc&16)!=0) {
      if((anc&32)!=0) {
        droray[st].transform.localScale=new Vector3(-1f, -1f, 1);
        if(!cnct) {
          x+=tw;
          y+=th;
        }
      }else {
        droray[st].transform.localScale=new Vector3(-1f, 1, 1);
        if(!cnct) {
          x+=tw;
        }
      }
    }else if((anc&32)!=0) {
      droray[st].transform.localScale=new Vector3(1, -1f, 1);
      if(!cnct) {
        y+=th;
      }
    }
    // Bit 0x4000 is passed on as the absolute-position flag. Bit 0x8000, or a parent equal to
    // uicame, puts the object on layer 10. Bit 0x1000 leaves the object built but inactive.
    setObjectPos(droray[st], x, y, z, (anc&0x4000)!=0);
    if(oya==uicame || (anc&0x8000)!=0) {
      droray[st].layer=10;
    }
    droray[st].SetActive((anc&0x1000)==0);
  }


/**
 * Preparation to write the numerical
 * @param mat Material to make polygon
 * @param anc Display position type
 * <pre>
 * Setting position<
 * RIGHT
 * LEFT
 * CENTER
 * R_,L_,C_ are independent settings.
 * C_ depend on xs,fug ofsets,wfm anker sets
 * L_ depend on fug,ofsets,wfm anker sets
 * R_ depend on widt ofsets,wfm anker sets
 * </pre>
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void preSetNumber(Material mat, int anc,
                      GameObject oya, GameObject[] droray, int st, float[] tbl, float tex = 0, float tey = 0) {
    // Sets up the Number component and records the texture size that drawImageNumber divides by to
    // get UVs. Call this before drawImageNumber on the same slot.
    tuneDroid(oya, droray, st, 1);
    Number nob=droray[st].GetComponent<Number>();
    droray[st].GetComponent<Renderer>().sharedMaterial=mat;
    nob.texSize.x=mat.mainTexture.width;
    nob.texSize.y=mat.mainTexture.height;
    if(tbl!=null) {
      // Changing the option table or its texture origin resets inMode to 0, so the component
      // rebuilds with the new option quads. Re-passing the same table and origin keeps the current
      // mode.
      if(nob.optbl!=null && nob.optbl!=tbl) nob.inMode=0;
      // The option table holds 10 floats per extra quad, so its length divided by 10 gives the
      // count of those quads. Any leftover floats are ignored.
      nob.optbl=tbl; nob.optVol=tbl.Length/10;
      if(nob.optex!=tex || nob.optey!=tey) {
        nob.inMode=0; nob.optex=tex; nob.optey=tey;
      }
    }else {
      nob.optbl=null;
      nob.optVol=0;
    }
    if(oya==ascPre.uicame || (anc&0x8000)!=0) {
      droray[st].layer=10;
    }
  }

/**
 * Drawing of numbers using a image file
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param kt ketast
 * <pre>
 *    ketas is integer 8bit
 *     8bit : Extended form usage switch 0:No 1:Use
 *     9bit : A blank is filled in the upper digits swith 0:Embed 1:No fill
 *    10bit : The maximum number of buffered digits
 * </pre>
 * @param dt digit data
 * <pre> [Standard format]
 *    Minus numbers 0xabbb
 *     a digit data negative sign
 *     b number
 *    Plus numbers For 0x0bbb Digit(If not specified ketas)
 *    Blank 0x2000
 *    Symbol 0x3xxx xx: 0 ± 63
 *   [Extended Form]
 *    Integer numbers 0x4000000 to 0x4ffffff(± permit)
 *    Hexadecimal numbers 0x8000000 to 0x8ffffff
 * </pre>
 * @param ts How many numeric digits
 * @param sz Data length of the array buffer
 * @param ds Digit data length
 * @param sp Image gaps between the numbers
 * @param stp Space between the numbers (plus-Move away)
 * @param anc Alignment of base
 * <pre>
 * Alignment<
 *   1             left
 *   2             center
 *   4             up
 *   8             down
 * </pre>
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void drawImageNumber(float x, float y, float z, int kt, int dt, int ts, int sz,
                     int ds, float sp, float stp, int anc, GameObject[] droray, int st) {
    int i;
    Number nob=droray[st].GetComponent<Number>();
    // ds, ts and sz each pack two 16-bit values, high half then low half. For example
    // ds=0x00100018 gives a digit cell 16 wide and 24 high.
    float kw=(ds>>16)&0xffff; float kh=ds&0xffff;
    float tw=(ts>>16)&0xffff; float th=ts&0xffff;
    float suw=(sz>>16)&0xffff; float suh=sz&0xffff;
    float w;
    float lpx=0; float lpy=0;
    // A non-negative dt is a value to print: convBCD fills convBuffer with one digit per entry,
    // and the digit count is taken from the low 8 bits of kt.
    if(dt>=0) {
      posBuf=convBuffer;
      convBCD(dt);
      ts=0; sz=0;
      ds=kt&0xff;
      // Fewer than 8 requested digits start the scan at entry 8-ds of the 8-digit buffer. For
      // example kt=3 starts at index 5, so only the last three digits are used.
      if(ds<=8) {
        i=8-ds;
        ds=8;
      }else {
        i=0;
      }
      // Leading zeros are skipped unless bit 0x100 is set. The last digit is never skipped, so 0
      // still shows as "0". Unless bit 0x200 is set, each skipped zero becomes a blank cell (sz),
      // which keeps right alignment.
      if((kt&0x100)==0) {
        for(;i<(ds-1);i++) {
          if(convBuffer[i]!=0) {
            break;
          }else if((kt&0x200)==0) {
            sz++;
          }
        }
      }
      // ts is now the number of digits actually drawn. For example value 42 with kt=5 gives i=6,
      // ts=2 and sz=3 blanks.
      ts=ds-i;
    }else {
      // A negative dt means the caller filled the digit buffer itself. The value -2 keeps whatever
      // posBuf already points at. Values of -100 and below move the read window (-100-dt) further
      // into the buffer.
      if(dt!=-2) posBuf=convBuffer;
      ts=kt&0xff; sz=0;
      ds=(dt<=-100 ? -100-dt : 0) +ts;
    }
    if(ts!=0) {
      // Total width counts drawn digits plus blanks, with stp between cells but not after the
      // last. For example 3 cells of width 16 with stp 2 gives 52.
      w=(ts+sz)*(kw+stp)-stp;
    }else {
      w=0;
    }
    if((anc&1)!=0) {
      lpx=-w;
    }else if((anc&2)!=0) {
      lpx=-w/2;
    }
    if((anc&4)!=0) {
      lpy=-kh;
    }else if((anc&8)!=0) {
      lpy=-kh/2;
    }
    // Option quads fill the first optVol slots and digits follow, so every digit loop below starts
    // at optVol.
    nob.createArray(ts+nob.optVol);
    nob.skipVolm=sz;
    nob.nowAnc=anc;
    if(nob.optVol>0) {
      addOptionMesh(nob, 0, lpx, lpy);
    }
    int vol=nob.optVol+ts;
    // The first digit starts after the blank cells, so blanks take space but get no quad.
    w=sz*(kw+stp);
    for(i=nob.optVol; i<vol; i++) {
      nob.workVertices[i*4].x=nob.workVertices[i*4+1].x=w+lpx;
      nob.workVertices[i*4+2].x=nob.workVertices[i*4+3].x=w+kw+lpx;
      nob.workVertices[i*4].y=nob.workVertices[i*4+2].y=-kh-lpy;
      nob.workVertices[i*4+1].y=nob.workVertices[i*4+3].y=-lpy;
      nob.workVertices[i*4].z=nob.workVertices[i*4+1].z
        =nob.workVertices[i*4+2].z=nob.workVertices[i*4+3].z=0;
      w+=kw+stp;
    }
    for(i=nob.optVol; i<vol; i++) {
      // Reads the digit for this slot so the last slot maps to the last buffer entry at index
      // ds-1.
      dt=posBuf[i+ds-vol];
      // Digit d sits at u = tw + d*(suw+sp) on the strip. For example with tw=0, suw=10 and sp=2,
      // digit 3 starts at pixel 36.
      w=dt*suw+dt*sp+tw;
      kw=w/nob.texSize.x;
      kh=(w+suw)/nob.texSize.x;
      nob.workUVs[i*4].x=nob.workUVs[i*4+1].x=kw;
      nob.workUVs[i*4+2].x=nob.workUVs[i*4+3].x=kh;
      // The V coordinate is flipped because texture pixel rows count down from the top while UV v
      // counts up from the bottom.
      kw=(nob.texSize.y-th)/nob.texSize.y;
      kh=(nob.texSize.y-th-suh)/nob.texSize.y;
      nob.workUVs[i*4].y=nob.workUVs[i*4+2].y=kh;
      nob.workUVs[i*4+1].y=nob.workUVs[i*4+3].y=kw;
    }
    for(i=nob.optVol; i<vol; i++) {
      // Two triangles per quad, 0-1-2 and 2-1-3, in the same winding as the other mesh builders in
      // this class.
      nob.workTriangles[i*6]=i*4;
      nob.workTriangles[i*6+1]=i*4+1;
      nob.workTriangles[i*6+2]=i*4+2;
      nob.workTriangles[i*6+3]=i*4+2;
      nob.workTriangles[i*6+4]=i*4+1;
      nob.workTriangles[i*6+5]=i*4+3;
    }
    for(i=nob.optVol*4; i<vol*4; i+=4) {
      nob.workColors[i]=nob.workColors[i+1]=nob.workColors[i+2]=nob.workColors[i+3]=nob.vertexColor;
    }
    // posBuf is cleared so a later call with dt=-2 reuses only a buffer the caller set again.
    posBuf=null;
    // The object is turned off while its position and mesh data are replaced, then re-enabled from
    // bit 0x1000.
    droray[st].SetActive(false);
    setObjectPos(droray[st], x, y, z, (anc&0x4000)!=0);
    nob.reactionData(0x1f);
    if(oya==uicame || (anc&0x8000)!=0) {
      droray[st].layer=10;
    }
    droray[st].SetActive((anc&0x1000)==0);
  }

/** Vertices to add the Option data
 * @param nob
 * @param sta The start of the drawing volume
 * @param anx Vertex Offset
 * @param any Vertex Offset
 */
  private void addOptionMesh(Number nob, int sta, float anx, float any) {
    // Each option record is 10 floats: [0] scale factor for the anchor offset, [1],[2] x/y
    // position, [3] z, [4],[5] texture x/y offset from optex/optey, [6],[7] texture width/height,
    // [8],[9] quad width/height.
    float[] arra=nob.optbl;
    int i, j;
    float ft, w, h;
    int end=sta+nob.optVol;

    i=0;
    for(j=sta; j<end; j++) {
      ft=arra[i];
      // The anchor offset is multiplied by the record's factor, so a record with factor 0 stays
      // put whatever the alignment.
      nob.workVertices[j*4].x=nob.workVertices[j*4+1].x=arra[i+1]+anx*ft;
      nob.workVertices[j*4+2].x=nob.workVertices[j*4+3].x=arra[i+1]+arra[i+8]+anx*ft;
      nob.workVertices[j*4].y=nob.workVertices[j*4+2].y=-arra[i+2]-arra[i+9]-any*ft;
      nob.workVertices[j*4+1].y=nob.workVertices[j*4+3].y=-arra[i+2]-any*ft;
      nob.workVertices[j*4].z=nob.workVertices[j*4+1].z
        =nob.workVertices[j*4+2].z=nob.workVertices[j*4+3].z=arra[i+3];
      i+=10;
    }
    i=0;
    for(j=sta; j<end; j++) {
      w=(nob.optex+arra[i+4])/nob.texSize.x;
      h=(nob.optex+arra[i+4]+arra[i+6])/nob.texSize.x;
      nob.workUVs[j*4].x=nob.workUVs[j*4+1].x=w;
      nob.workUVs[j*4+2].x=nob.workUVs[j*4+3].x=h;
      w=(nob.texSize.y-nob.optey-arra[i+5])/nob.texSize.y;
      h=(nob.texSize.y-nob.optey-arra[i+5]-arra[i+7])/nob.texSize.y;
      nob.workUVs[j*4].y=nob.workUVs[j*4+2].y=h;
      nob.workUVs[j*4+1].y=nob.workUVs[j*4+3].y=w;
      i+=10;
    }
    for(j=sta; j<end; j++) {
      nob.workTriangles[j*6]=j*4;
      nob.workTriangles[j*6+1]=j*4+1;
      nob.workTriangles[j*6+2]=j*4+2;
      nob.workTriangles[j*6+3]=j*4+2;
      nob.workTriangles[j*6+4]=j*4+1;
      nob.workTriangles[j*6+5]=j*4+3;
    }
    for(j=sta*4; j<end*4; j+=4) {
      nob.workColors[j]=nob.workColors[j+1]=nob.workColors[j+2]=nob.workColors[j+3]=nob.vertexColor;
    }
  }

/**
 * Preparation to draw an image handle for a physical quantity Gauge
 * @param mat Material to make polygon
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param kt ketast
 * <pre>
 *    ketas is integer 8bit
 *     8bit : Extended form usage switch 0:No 1:Use
 *     9bit : A blank is filled in the upper digits swith 0:Embed 1:No fill
 * </pre>
 * @param sz Size of the fine line
 * @param sp Gap For backgrodund line 
 * @param stp Space For backgrodund line 
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void drawGauge(Material mat, float x, float y, float z, int kt, int ts, int sz,
                     float sp, float stp, GameObject[] droray, int st) {
    // A gauge is a digit row on the UI camera with no option table. Bit 0x100 keeps every cell,
    // and dt=-1 draws from convBuffer as filled by makeGauge.
    preSetNumber(mat, 0x8000, uicame, droray, st, null, 0, 0);
    drawImageNumber(x, y, z, 0x100+kt, -1, ts, sz,
                     sz, sp,stp, 0x8000, droray, st);
  }
/**
 * Make graph data for drawImageNumber
 * @param vo upper-side graph volume
 * @param kt ketas value
 * @param onm Axis coordinates upper-side graph
 * @param ofm Axis coordinates lower-side graph
 */
  public void makeGauge(int vo, int kt, int onm, int ofm) {
    // Writes kt cells: the first vo get the "on" index and the rest get the "off" index. A vo of 0
    // or less gives all "off", and vo>=kt gives all "on".
    for(int i=0; i<kt; i++) {
      convBuffer[i]=i<vo ? onm : ofm;
    }
  }

/**
 * Preparation to draw a character
 * @param fsx font magnification for drawing direction
 * @param fsy font magnification for height direction
 * @param ch interval character
 * @param col color Upper element uses only when POLY
 * <pre>
 * [col Setting details when using]
 * 0x00rrggbb transparency must be specified by 50%
 * 0xaarrggbb specified transparency 16777215 to 255 what is specified by ARGB scale
 * </pre>
 * @param anc Display position type
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void setupText(float fsx, float fsy, float ch, int col, int anc,
                     GameObject oya, GameObject[] droray, int st) {
    Mojida mahob;
    tuneDroid(oya, droray, st, 4);
    mahob=droray[st].GetComponent<Mojida>();
    // Text always uses matbox[1] as its font atlas, so the glyph table read by tafRead must match
    // that texture.
    droray[st].GetComponent<Renderer>().sharedMaterial=matbox[1];
    mahob.texSize.x=matbox[1].mainTexture.width;
    mahob.texSize.y=matbox[1].mainTexture.height;
/* Color if you do not specify an Alpha channel select the 50%, otherwise use as specified */
    if((anc&0x20)==0) {
      mahob.vertexColor=new Color(((col>>16)&255)/510.0f, ((col>>8)&255)/510.0f, (col&255)/510.0f, 0.5f);
    }else {
      mahob.vertexColor=new Color(((col>>16)&255)/255.0f, ((col>>8)&255)/255.0f, (col&255)/255.0f, ((col>>24)&255)/255.0f);
    }
    mahob.fosx=fsx;
    mahob.fosy=fsy;
    mahob.crsz=ch;
    // Bit 16 copies the current setupWall settings to this text object. Without it the object
    // keeps whatever wall mode it already had.
    if((anc&16)!=0) {
      mahob.wall=textWall;
      mahob.wsz=textWSize;
      mahob.wallColor=textWColor;
    }
  }

/**
 * Settings wall of characters
 * @param mode walling control 
 * <pre>
 *   1 : Single sided
 *   2 : Both sided
 *   0 : non
 *  -1 : Surface slopes 
 * </pre>
 * @param sz distance of sloped surface 
 * @param col color 
 */
  public void setupWall(int mode, float sz, int col = 0) {
    textWall=mode;
    textWSize=sz;
    // Uses the same half-intensity scaling as setupText, so the int overload always gives alpha
    // 0.5. The Color overload stores the colour unchanged.
    textWColor=new Color(((col>>16)&255)/510.0f, ((col>>8)&255)/510.0f, (col&255)/510.0f, 0.5f);
  }
  public void setupWall(int mode, float sz, Color col) {
    textWall=mode;
    textWSize=sz;
    textWColor=col;
  }

/**
 * Drawing a char
 * @param str String
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param z Z-coordinate drawing position
 * @param anc Display position type
 * <pre>
 * Setting position<
 * RIGHT
 * LEFT
 * CENTER
 * R_,L_,C_ are independent settings.
 * C_ depend on xs,fug ofsets,wfm anker sets
 * L_ depend on fug,ofsets,wfm anker sets
 * R_ depend on widt ofsets,wfm anker sets
 * </pre>
 * @param fs font magnification In the case of uniform ratio
 * @param ch interval character
 * @param col color Upper element uses only when POLY
 * <pre>
 * [col Setting details when using]
 * 0x00rrggbb transparency must be specified by 50%
 * 0xaarrggbb specified transparency 16777215 to 255 what is specified by ARGB scale
 * </pre>
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void drawText(string str, float x, float y, float z, int anc, float fs, float ch, int col,
                  GameObject oya, GameObject[] droray, int st) {
    setupText(fs, fs, ch, col, anc, oya, droray, st);
    drawTextS(str, x, y, z, 0, anc, droray, st);
  }

/**
 * Drawing a char
 * @param str String
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param z Z-coordinate drawing position
 * @param anc Display position type
 * <pre>
 * Setting position<
 * RIGHT
 * LEFT
 * CENTER
 * R_,L_,C_ are independent settings.
 * C_ depend on xs,fug ofsets,wfm anker sets
 * L_ depend on fug,ofsets,wfm anker sets
 * R_ depend on widt ofsets,wfm anker sets
 * </pre>
 * @param fsx font magnification for drawing direction
 * @param fsy font magnification for height direction
 * @param ch interval character
 * @param col color Upper element uses only when POLY
 * <pre>
 * [col Setting details when using]
 * 0x00rrggbb transparency must be specified by 50%
 * 0xaarrggbb specified transparency 16777215 to 255 what is specified by ARGB scale
 * </pre>
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void drawText(string str, float x, float y, float z, int anc, float fsx, float fsy, float ch, int col,
                  GameObject oya, GameObject[] droray, int st) {
    setupText(fsx, fsy, ch, col, anc, oya, droray, st);
    drawTextS(str, x, y, z, 0, anc, droray, st);
  }

/**
 * Drawing a char
 * @param str String
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param z Z-coordinate drawing position
 * @param xm width of simple italic deformation
 * @param anc Display position type
 * <pre>
 * Setting position<
 * RIGHT
 * LEFT
 * CENTER
 * R_,L_,C_ are independent settings.
 * C_ depend on xs,fug ofsets,wfm anker sets
 * L_ depend on fug,ofsets,wfm anker sets
 * R_ depend on widt ofsets,wfm anker sets
 * </pre>
 * @param fsx font magnification for drawing direction
 * @param fsy font magnification for height direction
 * @param ch interval character
 * @param col color Upper element uses only when POLY
 * <pre>
 * [col Setting details when using]
 * 0x00rrggbb transparency must be specified by 50%
 * 0xaarrggbb specified transparency 16777215 to 255 what is specified by ARGB scale
 * </pre>
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void drawText(string str, float x, float y, float z, float xm, int anc, float fsx, float fsy, float ch, int col,
                  GameObject oya, GameObject[] droray, int st) {
    setupText(fsx, fsy, ch, col, anc, oya, droray, st);
    drawTextS(str, x, y, z, xm, anc, droray, st);
  }

/**
 * Drawing a char
 * @param str String
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param xm width of simple italic deformation
 * @param anc Display position type
 * <pre>
 * Setting position<
 * RIGHT
 * LEFT
 * CENTER
 * R_,L_,C_ are independent settings.
 * C_ depend on xs,fug ofsets,wfm anker sets
 * L_ depend on fug,ofsets,wfm anker sets
 * R_ depend on widt ofsets,wfm anker sets
 * </pre>
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void drawTextS(string str, float x, float y, float z, float xm, int anc,
                     GameObject[] droray, int st) {
    int i, j;
    int d=0; int k=0; int line=0;
    int vol, p, step, ofs;
    float lpx=0; float lpy=0; float ww;
    Vector3[] cpx; Vector3[] cpy; Vector3[] ccw;
    Vector2[] cux; Vector2[] cuy; Color[] cce;
    float u; float v;
    float w; float h;
    float wex;
    float wey;
    // Here bit 128 clear means a fresh layout: the alignment is stored. When the bit is set, the
    // alignment stored by the previous call is reused and the position is left alone.
    bool cnct=((anc&128)==0);
    Mojida mahob=droray[st].GetComponent<Mojida>();

/* Calculating the display cumulative extension */
    if((anc&64)==0 || xm>0) {
      vol=getSizeString(str, mahob.fosx, mahob.fosy, mahob.crsz, mahob.linew);
/* If you specify a width scaling stops */
      if(xm>0 && mesvec2.x>xm) {
        ww=xm/mesvec2.x;
        mahob.fosx=mahob.fosx*ww;
        for(i=0; i<mahob.linew.Length; i++) {
          mahob.linew[i]*=ww;
        }
        mesvec2.x*=ww;
      }
      mahob.size=mesvec2;
    }else {
      vol=getLongString(str);
    }

    // Glyph metrics are in units of 1/32 of the font scale. For example wsz=2 with fosx=32 gives
    // an edge offset of 2.
    wex=mahob.wsz*mahob.fosx/32;
    wey=mahob.wsz*mahob.fosy/32;

    if(cnct) {
      mahob.nowAnc=anc;
    }else {
      anc=mahob.nowAnc;
    }
    // Horizontal alignment uses the width of line 0. Each newline below recomputes it for that
    // line.
    if((anc&1)!=0) {
      lpx=-mahob.linew[0];
    }else if((anc&2)!=0) {
      lpx=-mahob.linew[0]/2;
    }
    if((anc&4)!=0) {
      lpy=mahob.size.y;
    }else if((anc&8)!=0) {
      lpy=mahob.size.y/2;
    }

/* Make meshes */
    if(mahob.wall==0) {
      p=vol;
      step=4;
      ofs=0;
    }else if(mahob.wall<0) {
      p=vol*2;
      step=8;
      ofs=4;
    }else {
      p=vol*5;
      step=20;
      ofs=16;
    }
    // vol counts only drawable glyphs, so newlines, colour codes and unknown characters must not
    // use slots. That is why those branches undo the loop step with i--.
    mahob.createArray(p);
    for(i=0; i<p; i++) {
      mahob.workTriangles[i*6]=i*4;
      mahob.workTriangles[i*6+1]=i*4+1;
      mahob.workTriangles[i*6+2]=i*4+2;
      mahob.workTriangles[i*6+3]=i*4+2;
      mahob.workTriangles[i*6+4]=i*4+1;
      mahob.workTriangles[i*6+5]=i*4+3;
    }
    p=0;
    for(i=0; i<vol && k<str.Length; i++) {
      char c=str[k++];
      d=c;
      // A newline moves down by crsz and restarts x from that line's alignment. lpx=0 is left
      // alignment.
      if(c=='\n') {
        line++;
        if((anc&1)!=0) {
          lpx=-mahob.linew[line];
        }else if((anc&2)!=0) {
          lpx=-mahob.linew[line]/2;
        }else {
          lpx=0;
        }
        lpy-=mahob.crsz;
        i--; continue;
      }else if(d=='^') {
        d=str[k++]-48;
        if(d<10) {
          mahob.vertexColor=focol[d*2];
          mahob.wallColor=focol[d*2+1];
        }
        i--; continue;
      }else if(d==(int)'\r' || (d=searchFontCode(d))<0) {
        i--;
        continue;
      }
      cpx=mahob.workVertices;
      cpy=mahob.workVertices;
      ccw=mahob.workVertices;
      j=p+ofs;
      // u/v are left/right and w/h are bottom/top of the glyph in local units, from the
      // 1/32-scaled glyph offsets and sizes.
      u=lpx+tafOfX[d]*mahob.fosx/32;
      v=lpx+(tafOfX[d]+tafSzX[d])*mahob.fosx/32;
      w=lpy-(tafOfY[d]+tafSzY[d])*mahob.fosy/32;
      h=lpy-tafOfY[d]*mahob.fosy/32;
      cpx[j].x=cpx[j+1].x=u;
      cpx[j+2].x=cpx[j+3].x=v;
      cpy[j].y=cpy[j+2].y=w;
      cpy[j+1].y=cpy[j+3].y=h;
      ccw[j].z=ccw[j+1].z=ccw[j+2].z=ccw[j+3].z=0;
      // Shadow: one copy moved right by wex and down by wey, sitting in the slots before the
      // glyph.
      if(mahob.wall<0) {
        cpx[p].x=cpx[p+1].x=u+wex;
        cpx[p+2].x=cpx[p+3].x=v+wex;
        cpy[p].y=cpy[p+2].y=w-wey;
        cpy[p+1].y=cpy[p+3].y=h-wey;
        ccw[p].z=ccw[p+1].z=ccw[p+2].z=ccw[p+3].z=0;
      }else if(mahob.wall>0) {
        // Outline: four copies moved left, right, down and up by the edge size, filling slots
        // p..p+15 before the glyph at p+16.
        cpx[p].x=cpx[p+1].x=u+wex;
        cpx[p+2].x=cpx[p+3].x=v+wex;
        cpx[p+4].x=cpx[p+5].x=u-wex;
        cpx[p+6].x=cpx[p+7].x=v-wex;
        cpx[p+8].x=cpx[p+9].x=cpx[p+12].x=cpx[p+13].x=u;
        cpx[p+10].x=cpx[p+11].x=cpx[p+14].x=cpx[p+15].x=v;
        cpy[p].y=cpy[p+2].y=cpy[p+4].y=cpy[p+6].y=w;
        cpy[p+8].y=cpy[p+10].y=w-wey;
        cpy[p+12].y=cpy[p+14].y=w+wey;
        cpy[p+1].y=cpy[p+3].y=cpy[p+5].y=cpy[p+7].y=h;
        cpy[p+9].y=cpy[p+11].y=h-wey;
        cpy[p+13].y=cpy[p+15].y=h+wey;
        cpx[p].z=cpx[p+1].z=cpx[p+2].z=cpx[p+3].z=cpx[p+4].z=cpx[p+5].z=cpx[p+6].z=cpx[p+7].z
               =cpx[p+8].z=cpx[p+9].z=cpx[p+10].z=cpx[p+11].z=cpx[p+12].z=cpx[p+13].z=cpx[p+14].z=cpx[p+15].z=0;
      }
      u=tafTeX[d]/mahob.texSize.x;
      v=(tafTeX[d]+tafSzX[d])/mahob.texSize.x;
      w=(mahob.texSize.y-tafTeY[d]-tafSzY[d])/mahob.texSize.y;
      h=(mahob.texSize.y-tafTeY[d])/mahob.texSize.y;
      cux=mahob.workUVs;
      cuy=mahob.workUVs;
      cux[j].x=cux[j+1].x=u;
      cux[j+2].x=cux[j+3].x=v;
      cuy[j].y=cuy[j+2].y=w;
      cuy[j+1].y=cuy[j+3].y=h;
      cce=mahob.workColors;
      cce[j]=cce[j+1]=cce[j+2]=cce[j+3]=mahob.vertexColor;
      // Edge quads sample the same glyph area as the main quad but take the wall colour, so they
      // form a solid silhouette behind the text.
      if(mahob.wall!=0) {
        cux[p].x=cux[p+1].x=u;
        cux[p+2].x=cux[p+3].x=v;
        cuy[p].y=cuy[p+2].y=w;
        cuy[p+1].y=cuy[p+3].y=h;
        cce[p]=cce[p+1]=cce[p+2]=cce[p+3]=mahob.wallColor;
        if(mahob.wall>0) {
          cux[p+4].x=cux[p+5].x=cux[p+8].x=cux[p+9].x=cux[p+12].x=cux[p+13].x=u;
          cux[p+6].x=cux[p+7].x=cux[p+10].x=cux[p+11].x=cux[p+14].x=cux[p+15].x=v;
          cuy[p+4].y=cuy[p+6].y=cuy[p+8].y=cuy[p+10].y=cuy[p+12].y=cuy[p+14].y=w;
          cuy[p+5].y=cuy[p+7].y=cuy[p+9].y=cuy[p+11].y=cuy[p+13].y=cuy[p+15].y=h;
          cce[p+4]=cce[p+5]=cce[p+6]=cce[p+7]=cce[p+8]=cce[p+9]=cce[p+10]=cce[p+11]=cce[p+12]=cce[p+13]=cce[p+14]=cce[p+15]
            =mahob.wallColor;
        }
      }
      p+=step;
      // The pen moves by the glyph's advance, not its drawn width.
      lpx+=tafXad[d]*mahob.fosx/32;
    }
    // Reused layouts (bit 128 set) keep the object's current position.
    if(cnct) {
      setObjectPos(droray[st], x, y, z, (anc&0x4000)!=0);
    }
    mahob.reactionData(0x1f);
    if(oya==uicame || (anc&0x8000)!=0) {
      droray[st].layer=10;
    }
    droray[st].SetActive((anc&0x1000)==0);
  }

/**
 * Calculating the display size of Text
 * @param str string
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void setSizeText(string str, GameObject[] droray, int st) {
    Mojida nob=droray[st].GetComponent<Mojida>();
    // Measures with the Mojida component's own scale and spacing, storing the per-line widths in
    // its linew and the total in size.
    getSizeString(str, nob.fosx, nob.fosy, nob.crsz, nob.linew);
    nob.size=mesvec2;
  }


/**
 * 1 2 Calculating the available longest display length line count
 * @param str string
 * @param fsx font magnification for drawing direction
 * @param fsy font magnification for height direction
 * @param csz interval character
 * @param istw Width value of each line buffer when specifying
 * @return Number of characters available
 */
  public int getSizeString(string str, float fsx, float fsy, float csz, float[] istw = null) {
    int i;
    // Returns the count of drawable glyphs, sets mesvec2 to (widest line, total height), and, when
    // istw is given, writes each line's width into it. istw needs one entry per line.
    int mlen=str.Length;
    int kst=0;
    char c;
    int d=0;
    int g;
    float wmax=0; float anx=0; float x=0;

    mojiError=false;
    for(i=0; i<mlen; i++) {
      if((c=str[i])=='\n') {
        // Each newline adds one line pitch. The last line adds the glyph height fsy instead, so
        // for 3 lines the height is 2*csz+fsy.
        anx+=csz;
        if(istw!=null) istw[d++]=x;
        if(x>wmax) wmax=x;
        x=0;
      }else if(c=='^') {
/* Ignore color code */
        i++;
      }else if(c=='\r' || (g=searchFontCode(c))<0) {
        mojiError=true;
      }else {
        x+=tafXad[g]*fsx/32;
        kst++;
      }
    }
    anx+=fsy;
    if(istw!=null) istw[d]=x;
    if(x>wmax) wmax=x;
    mesvec2.x=wmax;
    mesvec2.y=anx;
    return kst;
  }

/**
 * Calculate the display length of characters
 * @param str ctf
 * @return Number of characters
 */
  public int getLongString(string str) {
    int i;
    int len=str.Length;
    int lct=0;
    char c;

    for(i=0; i<len; i++) {
      // Counts the same glyphs as getSizeString but without looking them up, so characters missing
      // from the table are still counted here.
      if((c=str[i])=='\n' || c=='\r') {
        continue;
      }
      if(c=='^') {
/* Ignore color code */
        i++;
      }else {
        lct++;
      }
    }
    return lct;
  }

/**
 * Preparation to draw a polygon of map
 * @param mat Material to make polygon
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param dsz Display cell size 16bit each
 * @param psz Display the number of cells
 * @param msz Map size
 * @param mda map array
 * @param dda Retrieve pattern UV information
 * @param sht Bit shift up to the REGArray
 * @param msk Bitmask REGArray
 * @param sik Judgment upper Bit
 * @param coo Array position correction of UV information on, Specify the Skip REGArray
 * @param ofs Offset
 * @param anc
 * <pre>
 * Option = [SKIP][NPL][WRAP][CNTR][we][wd][wu][ws][h][v][a]
 * a :   1 Bit = Aligned / Layered
 * v :   2 Bit = right-left flip
 * h :   4 Bit = up and down flip
 * ws :  8 Bit = Told to be square the size based on the YK axis about the directional value
 *                Treats the spaces of one as the direction of escape
 *                [Positive]
 *                Whether the coefficient of rolls the X-axis
 *                [In minus]
 *                Also displays layers 2 sheets
 *                Display so that the small surface is small sections of the two chips stacked
 * wu : 16 Bit = Consider as usual Cube in direction of escape
 * wd : 32 Bit = Viewed from below
 * we : 64 Bit = Displayed in a staggered arrangement depending on the position of the center of the shot
 * [CNTR] : 128Bit = Center display
 * [WRAP] : 256Bit = Rendering(Do not touch if you are unsure)
 * [NPL] : 512Bit = Do not Planized any
 * [SKIP] : From 8192Bit = 8192 UP CAN BE ASSIGNED TO THE ARRAY TO SKIP Accommodating cell when you do not draw
 * </pre>
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void drawMapChip(Material mat, float x, float y, float z, int dsz, int psz, int msz, int[] mda, float[] dda,
                          int sht, int msk, int sik, int coo, int ofs,
                          int anc, GameObject oya, GameObject[] droray, int st) {
    int i, j, k;
    // A zero map size means a single row as wide as the array. It is packed as (mda.Length<<16)|1.
    // A zero view size then shows the whole map.
    if(msz==0) msz=mda.Length*65536+1;
    if(psz==0) psz=msz;
    float dsx=(dsz>>16)&0xffff;
    float dsy=dsz&0xffff;
    int psx=(psz>>16)&0xffff;
    int psy=psz&0xffff;
    int msx=(msz>>16)&0xffff;
    int msy=msz&0xffff;
    int stx=(ofs>>16)&0xffff;
    int sty=ofs&0xffff;
    // sik packs a range: the high 16 bits are the lowest accepted cell value and the low 16 bits
    // the highest. Values outside it are not drawn.
    int sikLow=sik>>16;
    float lpx=0; float lpy=0;
    float u;
    float v;
    int ii;
    int jj;
    int shin;
    int skip=4;
    int vol;
    int cel;

    sik&=0xffff;
    // Bit 64 uses 8-float pattern records, which add a quad size and offset, and measures the area
    // from first to last cell centre, hence the (count-1).
    if((anc&64)==0) {
      u=dsx*psx; v=dsy*psy;
    }else {
      skip=8; u=dsx*(psx-1); v=dsy*(psy-1);
    }
    if((anc&1)!=0) {
      lpx=-u;
    }else if((anc&2)!=0) {
      lpx=-u/2;
    }
    if((anc&4)!=0) {
      lpy=v;
    }else if((anc&8)!=0) {
      lpy=v/2;
    }

    tuneDroid(oya, droray, st, 3);
    freemesh nob=droray[st].GetComponent<freemesh>();
    droray[st].GetComponent<Renderer>().sharedMaterial=mat;
    if(mat.mainTexture!=null) {
      nob.texSize.x=mat.mainTexture.width; nob.texSize.y=mat.mainTexture.height;
    }else {
      nob.texSize.x=nob.texSize.y=256;
    }
    // Bit 32 draws a single row, chipMapY, instead of the whole view.
    if((anc&32)!=0) {
      vol=psx;
    }else {
      vol=psx*psy;
    }
    int[] mch=new int[vol*6];
    Vector3[] vch=new Vector3[vol*4];
    Vector2[] uch=new Vector2[vol*4];
    Color[] cch=new Color[vol*4];
    shin=0;
    k=0;
    if((anc&32)!=0) {
      j=chipMapY;
      jj=j+1;
    }else {
      j=0; jj=psy;
    }
    for(;j<jj;j++) {
      for(i=0; i<psx; i++) {
/* Determine the cell if it is specified */
        cel=(i+stx)%msx+((j+sty)%msy)*msx;
        ii=(mda[cel]>>sht)&msk;
        if(ii<sikLow || ii>sik) continue;
        // The pattern index is shifted so the lowest accepted value maps to record coo. An index
        // past the end falls back to the last record rather than reading outside dda.
        ii=(ii-sikLow+coo)*skip;
        if(ii>=dda.Length) ii=dda.Length-skip;
/* polygon create */
        mch[shin]=k+2;
        mch[shin+4]=mch[shin+1]=k;
        mch[shin+3]=mch[shin+2]=k+3;
        mch[shin+5]=k+1;
        shin+=6;
        u=dda[ii];
        v=dda[ii+2];
        uch[k].x=uch[k+2].x=u/nob.texSize.x;
        uch[k+1].x=uch[k+3].x=(u+v)/nob.texSize.x;
        u=dda[ii+1];
        v=dda[ii+3];
        uch[k].y=uch[k+1].y=(nob.texSize.y-u)/nob.texSize.y;
        uch[k+2].y=uch[k+3].y=(nob.texSize.y-(u+v))/nob.texSize.y;
        if((anc&64)==0) {
          vch[k].x=vch[k+2].x=lpx+i*dsx;
          vch[k+1].x=vch[k+3].x=lpx+(i+1)*dsx;
          vch[k].y=vch[k+1].y=lpy-j*dsy;
          vch[k+2].y=vch[k+3].y=lpy-(j+1)*dsy;
        }else {
          u=dda[ii+4];
          v=dda[ii+6];
          vch[k].x=vch[k+2].x=lpx+v+i*dsx-u/2;
          vch[k+1].x=vch[k+3].x=lpx+v+i*dsx+u/2;
          u=dda[ii+5];
          v=dda[ii+7];
          vch[k].y=vch[k+1].y=lpy-v-j*dsy+u/2;
          vch[k+2].y=vch[k+3].y=lpy-v-j*dsy-u/2;
        }
        // Bit 128 lifts the top edge toward the camera by a tenth of the quad's size, tilting it.
        vch[k].z=vch[k+1].z=(anc&128)!=0 ? -(((anc&64)!=0 ? u : dsy)/10) : 0;
        vch[k+2].z=vch[k+3].z=0;
        cch[k]=cch[k+1]=cch[k+2]=cch[k+3]=nob.vertexColor;
        k+=4;
      }
    }
    /* Copy the mesh when the assigned polygon volume is inaccurate */
    if(vol*6==shin) {
      nob.workTriangles=mch; nob.workVertices=vch;
      nob.workUVs=uch; nob.workColors=cch;
    }else {
      nob.workVertices=new Vector3[k];
      nob.workUVs=new Vector2[k];
      nob.workColors=new Color[k];
      nob.workTriangles=new int[shin];
      System.Array.Copy(vch, 0, nob.workVertices, 0, k);
      System.Array.Copy(uch, 0, nob.workUVs, 0, k);
      System.Array.Copy(cch, 0, nob.workColors, 0, k);
      System.Array.Copy(mch, 0, nob.workTriangles, 0, shin);
    }
    setObjectPos(droray[st], x, y, z, (anc&0x4000)!=0);
    nob.reactionData(0x1f);
    if(oya==uicame || (anc&0x8000)!=0) {
      droray[st].layer=10;
    }
    droray[st].SetActive((anc&0x1000)==0);
  }

/**
 * Two-dimensional map generation by image drawing
 * @param mat Material to make polygon
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param z Z-coordinate drawing position
 * @param dsz Display cell size 16bit each
 * @param psz Display the number of cells
 * @param msz Map size
 * @param mda map array
 * @param dda Retrieve pattern UV information
 * @param sht Bit shift up to the REGArray
 * @param msk Bitmask REGArray
 * @param sik Judgment upper Bit
 * @param coo Array position correction of UV information on, Specify the Skip REGArray
 * @param ofs Offset
 * @param anc
 * <pre>
 * Option = [SKIP][NPL][WRAP][CNTR][we][wd][wu][ws][h][v][a]
 * a :   1 Bit = Aligned / Layered
 * v :   2 Bit = right-left flip
 * h :   4 Bit = up and down flip
 * ws :  8 Bit = Divides the
 * wu : 16 Bit = Consider as usual Cube in direction of escape
 * wd : 32 Bit = Viewed from below
 * we : 64 Bit = Displayed in a staggered arrangement depending on the position of the center of the shot
 * [CNTR] : 128Bit = Center display
 * [WRAP] : 256Bit = Rendering(Do not touch if you are unsure)
 * [NPL] : 512Bit = Do not Planized any
 * [SKIP] : From 8192Bit = 8192 UP CAN BE ASSIGNED TO THE ARRAY TO SKIP Accommodating cell when you do not draw
 * </pre>
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 * @return Last accommodating number GameObject
 */
  public int drawMapChip2(Material mat, float x, float y, float z, int dsz, int psz, int msz, int[] mda, float[] dda,
                          int sht, int msk, int sik, int coo, int ofs,
                          int anc, GameObject oya, GameObject[] droray, int st) {
    int i, j;
    if(msz==0) msz=mda.Length*65536+1;
    if(psz==0) psz=msz;
    float dsx=(dsz>>16)&0xffff;
    float dsy=dsz&0xffff;
    int psx=(psz>>16)&0xffff;
    int psy=psz&0xffff;
    int msx=(msz>>16)&0xffff;
    int msy=msz&0xffff;
    int stx=(ofs>>16)&0xffff;
    int sty=ofs&0xffff;
    int sikLow=sik>>16;
    float lpx=0; float lpy=0;
    float u; float v; float w;
    int jj; int ii;
    int skip=4;
    float mtx; float mty; //maetsuti pixel size

    if(mat.mainTexture!=null) {
      mtx=mat.mainTexture.width; mty=mat.mainTexture.height;
    }else {
      mtx=mty=256;
    }
    sik&=0xffff;
    if((anc&64)==0) {
      u=dsx*psx; v=dsy*psy;
    }else {
      skip=8; u=dsx*(psx-1); v=dsy*(psy-1);
    }
    if((anc&1)!=0) {
      lpx=-u;
    }else if((anc&2)!=0) {
      lpx=-u/2;
    }
    if((anc&4)!=0) {
      lpy=-v;
    }else if((anc&8)!=0) {
      lpy=-v/2;
    }

    psz=psx*psy;
    for(jj=0; jj<psy; jj++) {
      for(ii=0; ii<psx; ii++) {
        i=(ii+stx)%msx+((jj+sty)%msy)*msx;
        j=(mda[i]>>sht)&msk;
        if(j<sikLow || j>sik) continue;
        j=(j-sikLow+coo)*skip;
        // Bit 0x1000 builds nothing but still uses a slot per visible cell, so slot numbers stay
        // the same as when the map is shown.
        if((anc&0x1000)!=0) {
          st++; continue;
        }
        tuneDroid(oya, droray, st, 0);
        droray[st].GetComponent<Renderer>().sharedMaterial=mat;
        if((anc&64)==0) {
          setSpriteTex(droray[st], dda[j+2], dda[j+3], mtx, mty,
                       dda[j], dda[j+1], dda[j+2], dda[j+3], false);
          u=lpx+ii*dsx; v=lpy+jj*dsy;
        }else {
          setSpriteTex(droray[st], dda[j+4], dda[j+5], mtx, mty,
                       dda[j], dda[j+1], dda[j+2], dda[j+3], false);
          u=lpx+ii*dsx-dda[j+4]/2+dda[j+6];
          v=lpy+jj*dsy-dda[j+5]/2+dda[j+7];
        }
        if((anc&128)!=0) {
          // A 350° x-tilt; -0.17365 is -sin 10°, so z and y are corrected by the sprite height to
          // keep its base in place.
          droray[st].transform.localRotation=Quaternion.Euler(350, 0, 0);
          w=-0.17365f*dda[j+5];
          v+=0.01549f*dda[j+5];
        }else {
          w=0;
        }
        setObjectPos(droray[st], x+u, y+v, z+w, (anc&0x4000)!=0);
        if(oya==uicame || (anc&0x8000)!=0) {
          droray[st].layer=10;
        }
        droray[st].SetActive(true);
        st++;
      }
    }
    // Returns the next free slot, so a caller can place more objects after the map.
    return st;
  }

/**
 * Three-dimensional map generation with models
 * @param mat Material to make polygon
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param z Z-coordinate drawing position
 * @param dsz Display cell size 16bit each
 * @param psz Display the number of cells
 * @param msz Map size
 * @param mda map array
 * @param dda Retrieve pattern UV information
 * @param sda model Pattern
 * @param sht Bit shift up to the REGArray
 * @param msk Bitmask REGArray
 * @param sik Judgment upper Bit
 * @param coo Array position correction of UV information on, Specify the Skip REGArray
 * @param ofs Offset
 * @param anc
 * <pre>
 * Option = [SKIP][NPL][WRAP][CNTR][we][wd][wu][h][v][a]
 * a :   1 Bit = Aligned / Layered
 * v :   2 Bit = right-left flip
 * h :   4 Bit = up and down flip
 * wu : 16 Bit = Consider as usual Cube in direction of escape
 * wd : 32 Bit = Viewed from below
 * we : 64 Bit = Displayed in a staggered arrangement depending on the position of the center of the shot
 * [CNTR] : 128Bit = Center display
 * [WRAP] : 256Bit = Rendering(Do not touch if you are unsure)
 * [NPL] : 512Bit = Do not Planized any
 * [SKIP] : From 8192Bit = 8192 UP CAN BE ASSIGNED TO THE ARRAY TO SKIP Accommodating cell when you do not draw
 * </pre>
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 * @return Last accommodating number
 */
  public int drawMapModel(float x, float y, float z, int dsz, int psz, int msz, int[] mda, float[] dda, string[] sda,
                          int sht, int msk, int sik, int coo, int ofs,
                          int anc, GameObject oya, GameObject[] droray, int st) {
    int i, j;
    int skip;
    if(msz==0) msz=mda.Length*65536+1;
    if(psz==0) psz=msz;
    float dsx=(dsz>>16)&0xffff;
    float dsy=dsz&0xffff;
    int psx=(psz>>16)&0xffff;
    int psy=psz&0xffff;
    int msx=(msz>>16)&0xffff;
    int msy=msz&0xffff;
    int stx=(ofs>>16)&0xffff;
    int sty=ofs&0xffff;
    int sikLow=sik>>16;
    float lpx=0; float lpy=0;
    float u; float v;
    int jj; int ii;

    sik&=0xffff;
    u=dsx*(psx-1); v=dsy*(psy-1);
    if((anc&1)!=0) {
      lpx=-u;
    }else if((anc&2)!=0) {
      lpx=-u/2;
    }
    if((anc&4)!=0) {
      lpy=-v;
    }else if((anc&8)!=0) {
      lpy=-v/2;
    }

    for(jj=0; jj<psy; jj++) {
      for(ii=0; ii<psx; ii++) {
        i=(ii+stx)%msx+((jj+sty)%msy)*msx;
        j=(mda[i]>>sht)&msk;
        if(j<sikLow || j>sik) continue;
        if((anc&0x1000)!=0) {
          st++; continue;
        }
        // Each model record is 8 floats: x, y, z offset, scale, then three Euler angles.
        j=j-sikLow+coo; skip=j*8;
        u=lpx+ii*dsx; v=lpy+jj*dsy;
        makeModel(sda[j], u+dda[skip], v+dda[skip+1], z+dda[skip+2], anc&0xc000,
                  oya, droray, st++, dda[skip+3], Quaternion.Euler(dda[skip+4], dda[skip+5], dda[skip+6]));
      }
    }
    return st;
  }

/**
 * Free mesh creation 
 * @param mat material
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param z Z-coordinate drawing position
 * @param dar Polygon definition data
 * <pre>
 * Define data array<
 *  0 : X-coordinate Polygon Center
 *  1 : Y-coordinate Polygon Center
 *  2 : Z-Values Polygon Center
 *  3 : Direction of the polygon incline Z-Values Increments per unit size
 *  4 : UV coordinates reference X-coordinate
 *  5 : UV coordinates reference Y-coordinate
 *  6 : UV coordinates reference Z-coordinate
 *  7 : UV coordinates reference length The direction of the Y-axis
 *  8 : Polygon width
 *  9 : Polygon height
 * 10 : UV2 coordinates reference X-coordinate
 * 12 : UV2 coordinates reference Y-coordinate
 * 13 : UV2 coordinates reference length The direction of the X-axis
 * 14 : UV2 coordinates reference length The direction of the Y-axis
 * </pre>
 * @param vol Polygon define volume
 * @param sw Polygon activity flag
 * @param anc
 * <pre>
 * Option = [ Use UV2][NPL][WRAP][CNTR][whs][h][v][a]
 * a :   1 Bit = Aligned / Layered
 * v :   2 Bit = right-left flip
 * h :   4 Bit = up and down flip
 * whs : 8 Bit : VER10 Main point addition flag
 * [CNTR] : 128Bit = Center display
 * [WRAP] : 256Bit = Rendering(Do not touch if you are unsure)
 * [NPL] : 512Bit = Do not Planized any
 * [Use UV2] : 1024Bit = Use UV2 data in array
 * </pre>
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void drawFreeMesh(Material mat, float x, float y, float z, float[] dar, int vol, int sw,
                         int anc, GameObject oya, GameObject[] droray, int st) {
    tuneDroid(oya, droray, st, 3);
    freemesh nob=droray[st].GetComponent<freemesh>();
    droray[st].GetComponent<Renderer>().sharedMaterial=mat;
    nob.texSize.x=mat.mainTexture.width; nob.texSize.y=mat.mainTexture.height;
    makeFreeMesh(nob, dar, vol, sw, anc);
    setObjectPos(droray[st], x, y, z, (anc&0x4000)!=0);
    nob.reactionData(0x1f);
    if(oya==uicame || (anc&0x8000)!=0) {
      droray[st].layer=10;
    }
    droray[st].SetActive((anc&0x1000)==0);
  }

/** Cell creating subroutine
 * @param nob 
 * @param dar Polygon definition data array
 * @param vol Polygon define volume
 * @param sw Polygon activity flag
 * @param anc Display option
 */
  private void makeFreeMesh(freemesh nob, float[] dar, int vol, int sw, int anc) {
    float u=0; float v=0;
    float coe; float coh;
    int i, j;
    int k, lpvol;
    int sp=0;
    // Bit 16 means records of 14 floats, which add a second UV set. Otherwise records are 10
    // floats.
    int skip=(anc&16)!=0 ? 14 : 10;

    // A negative vol uses every whole record in dar.
    if(vol<0) {
      vol=dar.Length/skip;
    }
    // A negative sw draws every record. Otherwise sw is a bitmask, and the set bits among the
    // first min(vol,32) records give the quad count. For example sw=0b1011 with vol=4 gives 3
    // quads.
    if(sw<0) {
      sp=vol;
    }else {
      i=sw; lpvol=selMin(vol, 32);
      for(j=0; j<lpvol; j++) {
        if((i&1)!=0) {
          sp++;
        }
        if((i>>=1)==0) {
          break;
        }
      }
    }
    nob.workTriangles=new int[sp*6];
    nob.workVertices=new Vector3[sp*4];
    nob.workUVs=new Vector2[sp*4];
    nob.workColors=new Color[sp*4];
    if((anc&16)==0) {
      nob.workUVs2=null;
    }else {
      nob.workUVs2=new Vector2[sp*4];
    }

    k=0; sp=0;
    lpvol=0;
    for(j=0; j<vol; j++) {
      // Records are always stepped through even when they are skipped, so bit j always refers to
      // record j.
      if(sw<0 || (j<32 && (sw&(1<<j))!=0)) {
        nob.workTriangles[k]=sp+2;
        nob.workTriangles[k+4]=nob.workTriangles[k+1]=sp;
        nob.workTriangles[k+3]=nob.workTriangles[k+2]=sp+3;
        nob.workTriangles[k+5]=sp+1;
        k+=6;
        coe=dar[lpvol+4]; coh=dar[lpvol+6];
        nob.workUVs[sp].x=nob.workUVs[sp+2].x=coe/nob.texSize.x;
        nob.workUVs[sp+1].x=nob.workUVs[sp+3].x=(coe+coh)/nob.texSize.x;
        coe=dar[lpvol+5]; coh=dar[lpvol+7];
        nob.workUVs[sp].y=nob.workUVs[sp+1].y=(nob.texSize.y-coe)/nob.texSize.y;
        nob.workUVs[sp+2].y=nob.workUVs[sp+3].y=(nob.texSize.y-(coe+coh))/nob.texSize.y;
        coe=dar[lpvol+8]; coh=dar[lpvol+9];
        u=dar[lpvol]; v=dar[lpvol+1];
        nob.workVertices[sp].x=nob.workVertices[sp+2].x=u-coe/2;
        nob.workVertices[sp+1].x=nob.workVertices[sp+3].x=u+coe/2;
        nob.workVertices[sp].y=nob.workVertices[sp+1].y=-v+coh/2;
        nob.workVertices[sp+2].y=nob.workVertices[sp+3].y=-v-coh/2;
        // The top edge is raised in z by the incline value times the height, so a non-zero dar[3]
        // tilts the quad.
        nob.workVertices[sp].z=nob.workVertices[sp+1].z
          =dar[lpvol+2]+dar[lpvol+3]*coh;
        nob.workVertices[sp+2].z=nob.workVertices[sp+3].z
          =dar[lpvol+2];
        if((anc&16)!=0) {
          nob.workUVs2[sp].x=nob.workUVs2[sp+2].x=dar[lpvol+10]/nob.texSize.x;
          nob.workUVs2[sp+1].x=nob.workUVs2[sp+3].x=dar[lpvol+12]/nob.texSize.x;
          nob.workUVs2[sp].y=nob.workUVs2[sp+1].y=dar[lpvol+11]/nob.texSize.y;
          nob.workUVs2[sp+2].y=nob.workUVs2[sp+3].y=dar[lpvol+13]/nob.texSize.y;
        }
        nob.workColors[sp]=nob.workColors[sp+1]=nob.workColors[sp+2]=nob.workColors[sp+3]
                         =nob.vertexColor;
        sp+=4;
      }
      lpvol+=skip;
    }
  }

/**
 * ダイアログシステムの初期化
 */
  public void initDialogSystem() {
    resetDialog();
  }

/**
 * ダイアログシステムのリセット
 */
  public void resetDialog() {
    killDroid(droDia);
    droDiaIX=0;
  }

/**
 * Make a shadow
 * @param rgb Color
 * @param al Alpha code
 * <pre>
 *          0 : transparent
 *        255 : Original color
 * </pre>
 * @param z Z-coordinate drawing position
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void makeShadow(int rgb, int al, float z, GameObject[] droray, int st) {
    tuneDroid(uicame, droray, st, 0);
    droray[st].GetComponent<Renderer>().sharedMaterial=matbox[0];
    setMonoColor(droray[st].GetComponent<Renderer>().material, rgb, al);
    // A 720x1280 centred quad covers the whole UI screen at the given depth.
    setSpriteTex(droray[st], 720, 1280, 1, 1, 0, 0, 1, 1, true);
    mesvec3.x=mesvec3.y=0; mesvec3.z=z;
    droray[st].transform.position=mesvec3;
    droray[st].layer=10;
    droray[st].SetActive(true);
  }

/**
 * Make a flightless window
 * In order to use the feather window, it is necessary to register in the GameScriptBuilder data for dialog, etc. in advance
 * @param type Window 4 are available
 * <pre>
 *    0:White+2312 1:Green+2344 2:Blue+3375 3:Yellow+4287
 * </pre>
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param w width 
 * @param h height 
 * @param anc Option of alignment and as on
 * <pre>
 * Alignment<
 *   0             left up
 *   1             left up-left
 *   2             left up-center
 *   1+2           left up-right
 *   4             left center-up
 *   1+4           left center-left
 *   2+4           left center-center
 *   1+2+4         left center-right
 *   8             left down-up
 *   1+8           left down-left
 *   2+8           left down-center
 *   1+2+8         left down-right
 *  Ease<
 *   16            Makes UV edge
 * </pre>
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void makeFreeWindow(int type, float x, float y, float z, float w, float h,
                     int anc, GameObject oya, GameObject[] droray, int st) {
    int i;
    Varwin mesob;
    // When set, the window is built around its centre (cnct) instead of its top-left corner.
    int cnct=((anc&128)!=0) ? 1 : 0;
    tuneDroid(oya, droray, st, 2);
    mesob=droray[st].GetComponent<Varwin>();

    // DIALOG_BOX holds the material index at type, then four packed 16-bit pairs: source origin,
    // source size, top-left corner size, and the start of the bottom-right corner.
    int mno=gsb.DIALOG_BOX[type];
    float texx=matbox[mno].mainTexture.width;
    float texy=matbox[mno].mainTexture.height;
    float hw=w/2;
    float hh=h/2;
    i=gsb.DIALOG_BOX[type+1];
    float sxp=(i>>16);
    float syp=i&0xffff;
    i=gsb.DIALOG_BOX[type+2];
    float sxw=(i>>16);
    float syw=i&0xffff;
    i=gsb.DIALOG_BOX[type+3];
    float lpx=(i>>16);
    float lpy=i&0xffff;
    i=gsb.DIALOG_BOX[type+4];
    float ofx=(i>>16);
    float ofy=i&0xffff;
    // adx/ady are the sizes of the right and bottom corners in the source image.
    float adx=sxw-ofx;
    float ady=syw-ofy;
    bool isx=false;
    bool isy=false;
    // When the requested size is smaller than the source frame (or, with bit 64, smaller than both
    // corners together), the corners are scaled down to fit instead of being kept at full size.
    if((anc&64)==0) {
      isx=(sxw>w);
      isy=(syw>h);
    }else {
      isx=((lpx+adx)>=w);
      isy=((lpy+ady)>=h);
    }
    if(cnct==1) {
      if((anc&1)!=0) {
        x-=hw;
      }else if((anc&2)==0) {
        x+=hw;
      }
      if((anc&4)!=0) {
        y-=hh;
      }else if((anc&8)==0) {
        y+=hh;
      }
    }else {
      if((anc&1)!=0) {
        x-=w;
      }else if((anc&2)!=0) {
        x-=hw;
      }
      if((anc&4)!=0) {
        y-=h;
      }else if((anc&8)!=0) {
        y-=hh;
      }
    }
    // The frame is a 4x4 vertex grid, giving 9 cells: fixed corners, stretched edges and a
    // stretched centre.
    for(i=0; i<4; i++) {
      mesob.workVertices[i*4].z=mesob.workVertices[i*4+1].z=
        mesob.workVertices[i*4+2].z=mesob.workVertices[i*4+3].z=0;
    }
    mesob.workVertices[0].x=mesob.workVertices[4].x=mesob.workVertices[8].x
      =mesob.workVertices[12].x=cnct==0 ? 0 : -hw;
    mesob.workVertices[1].x=mesob.workVertices[5].x=mesob.workVertices[9].x
      =mesob.workVertices[13].x=(isx==false) ?
        (cnct==0) ? lpx : lpx-hw :
        ((anc&64)!=0) ?
          (cnct==0) ? lpx*w/(lpx+adx) : lpx*w/(lpx+adx)-hw :
          (cnct==0) ? lpx*w/sxw : lpx*w/sxw-hw;
    mesob.workVertices[2].x=mesob.workVertices[6].x=mesob.workVertices[10].x
      =mesob.workVertices[14].x=(isx==false) ?
        (cnct==0) ? w-adx : hw-adx :
        ((anc&64)!=0) ?
          (cnct==0) ? w-adx*w/(lpx+adx) : hw-adx*w/(lpx+adx) :
          (cnct==0) ? w-adx*w/sxw : hw-adx*w/sxw;
    mesob.workVertices[3].x=mesob.workVertices[7].x=mesob.workVertices[11].x=mesob.workVertices[15].x
      =(cnct==0) ? w : hw;
    mesob.workVertices[0].y=mesob.workVertices[1].y=mesob.workVertices[2].y=mesob.workVertices[3].y=
      (cnct==0) ? 0 : hh;
    mesob.workVertices[4].y=mesob.workVertices[5].y=mesob.workVertices[6].y=mesob.workVertices[7].y=
      (isy==false) ?
        (cnct==0) ? -lpy : hh-lpy :
        ((anc&64)!=0) ?
          (cnct==0) ? -lpy*h/(lpy+ady) : hh-lpy*h/(lpy+ady) :
          (cnct==0) ? -lpy*h/syw : hh-lpy*h/syw;
    mesob.workVertices[8].y=mesob.workVertices[9].y=mesob.workVertices[10].y=mesob.workVertices[11].y=
      (isy==false) ?
        (cnct==0) ? ady-h : ady-hh :
        ((anc&64)!=0) ?
          (cnct==0) ? ady*h/(lpy+ady)-h : ady*h/(lpy+ady)-hh :
          (cnct==0) ? ady*h/syw-h : ady*h/syw-hh;
    mesob.workVertices[12].y=mesob.workVertices[13].y=mesob.workVertices[14].y=mesob.workVertices[15].y=
      (cnct==0) ? -h : -hh;
    mesob.workUVs[0].x=mesob.workUVs[4].x=mesob.workUVs[8].x=mesob.workUVs[12].x=sxp/texx;
    mesob.workUVs[1].x=mesob.workUVs[5].x=mesob.workUVs[9].x=mesob.workUVs[13].x=(sxp+lpx)/texx;
    mesob.workUVs[2].x=mesob.workUVs[6].x=mesob.workUVs[10].x=mesob.workUVs[14].x=(sxp+ofx)/texx;
    mesob.workUVs[3].x=mesob.workUVs[7].x=mesob.workUVs[11].x=mesob.workUVs[15].x=(sxp+sxw)/texx;
    mesob.workUVs[0].y=mesob.workUVs[1].y=mesob.workUVs[2].y=mesob.workUVs[3].y=(texy-syp)/texy;
    mesob.workUVs[4].y=mesob.workUVs[5].y=mesob.workUVs[6].y=mesob.workUVs[7].y=(texy-syp-lpy)/texy;
    mesob.workUVs[8].y=mesob.workUVs[9].y=mesob.workUVs[10].y=mesob.workUVs[11].y=(texy-syp-ofy)/texy;
    mesob.workUVs[12].y=mesob.workUVs[13].y=mesob.workUVs[14].y=mesob.workUVs[15].y=(texy-syp-syw)/texy;
    // Bit 16 selects the triangle list without the centre cell, which gives a hollow frame.
    if((anc&16)==0) {
      mesob.workTriangles=MF_TRIANGLES_F;
    }else {
      mesob.workTriangles=MF_TRIANGLES_E;
    }
    droray[st].SetActive(false);
    droray[st].GetComponent<Renderer>().sharedMaterial=matbox[mno];
    setObjectPos(droray[st], x, y, z, (anc&0x4000)!=0);
    mesob.reactionData(0xf);

    if(oya==uicame || (anc&0x8000)!=0) {
      droray[st].layer=10;
    }
    droray[st].SetActive((anc&0x1000)==0);
  }

/* 2Grahical macros */

/**
 * アルファマスク
 * image to image,image to inplate colot
 * @param dx レイヤーの座標
 * @param dy レイヤーの座標
 * @param sx サーフェスの座標
 * @param sy サーフェスの座標
 * @param w 幅
 * @param h 高さ
 * @param mod 
 * <pre>
 *     501-?: 
 *    200-301: n+
 *    101-200: hard light
 *     51-100: normal light
 *      1-50: Translucent
 *         0: Object to be arranged in a normal (Alpha values are not included in the composition parameters)
 *        -1: Alpha value 0.0f regions are not replaced
 *        -2: Additional [Primary colors overlay]
 *        -3: Average [Pseudo 50% alpha]
 *        -4: Light [Using a screen print 100%] (The yellow is good for shadow)
 *        -5: Light [Using a screen print 90.01%]
 *        -6: Alpha blend [normal printed blend]
 * </pre>
 * @param anc
 * <pre>
 *   0             left up
 *   1             left up-left
 *   2             left up-center
 *   1+2           left up-right
 *   4             left center-up
 *   1+4           left center-left
 *   2+4           left center-center
 *   1+2+4         left center-right
 *   8             left down-up
 *   1+8           left down-left
 *   2+8           left down-center
 *   1+2+8         left down-right
 * h :  16 Bit = Horizontal flip
 * v :  32 Bit = up and down flip
 * r :  64 Bit = inverted 90 °(H and v reverse of the center)
 * Copy of ds : source destination data
 * CON(*)  Bit=Only functions even Connection when the high-speed type function
 * </pre>
 * @param dcol target image color array
 * @param dcw target image pixel unit width
 * @param scol source image color array
 * @param scw source image pixel unit width
 */
  public void writeColorArray(int dx, int dy, int sx, int sy, int w, int h, int mod, int anc,
                  Color[] dcol, int dcw, Color[] scol, int scw) {
    // mod is a percentage. The higher bands subtract 1 or 2 below so each band's blend weight runs
    // 0..1 again. For example mod 250 gives 0.5.
    float al=(float)mod/100;
    float cat;
    int cx; int cy;

    int sii=sy*scw+sx;
    int siw=scw-w;
    int dii0; int kmx; int kax;

    // Destination walk: kax is the step per source pixel and kmx is the extra step at the end of
    // each row. For example with no flip, kax=1 and kmx=dcw-w, so after w steps the index lands at
    // the start of the next row.
    if((anc&64)!=0) {
      // Bit 64 rotates the copy a quarter turn: each source row runs down a destination column, so
      // kax moves by whole rows.
      if((anc&16)!=0) {
        if((anc&32)==0) {
          dii0=dy*dcw+dx; kax=dcw; kmx=-dcw*w+1;
        }else {
          dii0=(dy+w-1)*dcw+dx+h-1; kax=-dcw; kmx=dcw*w-1;
        }
      }else {
        if((anc&32)==0) {
          dii0=(dy+w-1)*dcw+dx; kax=-dcw; kmx=dcw*w+1;
        }else {
          dii0=dy*dcw+dx+h-1; kax=dcw; kmx=-dcw*w-1;
        }
      }
    }else {
      if((anc&32)!=0) {
        if((anc&16)!=0) {
          dii0=(dy+h-1)*dcw+dx+w-1; kax=-1; kmx=w-dcw;
        }else {
          dii0=(dy+h-1)*dcw+dx; kax=1; kmx=-dcw-w;
        }
      }else {
        if((anc&16)!=0) {
          dii0=dy*dcw+dx+w-1; kax=-1; kmx=dcw+w;
        }else {
          dii0=dy*dcw+dx; kax=1; kmx=dcw-w;
        }
      }
    }
    if(mod>200) {
      al-=2f;
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          // Source pixels with zero alpha leave the destination unchanged in every band except mod
          // 0, which copies all pixels.
          if(scol[sii].a>0) {
            cat=(scol[sii].r-dcol[dii0].r)*al+dcol[dii0].r;
            dcol[dii0].r=cat;
            cat=(scol[sii].g-dcol[dii0].g)*al+dcol[dii0].g;
            dcol[dii0].g=cat;
            cat=(scol[sii++].b-dcol[dii0].b)*al+dcol[dii0].b;
            dcol[dii0].b=cat;
          }else {
            sii++;
          }
          dii0+=kax;
        }
        dii0+=kmx; sii+=siw;
      }
    }else if(mod>100) {
      al-=1f;
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          if(scol[sii].a>0) {
            dcol[dii0].r=dcol[dii0].r*(1-(1-scol[sii].r)*al);
            dcol[dii0].g=dcol[dii0].g*(1-(1-scol[sii].g)*al);
            dcol[dii0].b=dcol[dii0].b*(1-(1-scol[sii++].b)*al);
          }else {
            sii++;
          }
          dii0+=kax;
        }
        dii0+=kmx; sii+=siw;
      }
    }else if(mod>0) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          if(scol[sii].a>0) {
            cat=dcol[dii0].r*(1-al)+scol[sii].r*al;
            dcol[dii0].r=(cat>1f) ? 1 : cat;
            cat=dcol[dii0].g*(1-al)+scol[sii].g*al;
            dcol[dii0].g=(cat>1f) ? 1 : cat;
            cat=dcol[dii0].b*(1-al)+scol[sii++].b*al;
            dcol[dii0].b=(cat>1f) ? 1 : cat;
          }else {
            sii++;
          }
          dii0+=kax;
        }
        dii0+=kmx; sii+=siw;
      }
    }else if(mod==0) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          dcol[dii0]=scol[sii++];
          dii0+=kax;
        }
        dii0+=kmx; sii+=siw;
      }
    }else if(mod==-1) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          if(scol[sii].a>0) {
            dcol[dii0]=scol[sii++];
          }else {
            sii++;
          }
          dii0+=kax;
        }
        dii0+=kmx; sii+=siw;
      }
    }else if(mod==-2) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          if(scol[sii].a>0) {
            cat=dcol[dii0].r+scol[sii].r;
            dcol[dii0].r=(cat>1f) ? 1 : cat;
            cat=dcol[dii0].g+scol[sii].g;
            dcol[dii0].g=(cat>1f) ? 1 : cat;
            cat=dcol[dii0].b+scol[sii++].b;
            dcol[dii0].b=(cat>1f) ? 1 : cat;
          }else {
            sii++;
          }
          dii0+=kax;
        }
        dii0+=kmx; sii+=siw;
      }
    }else if(mod==-3) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          if(scol[sii].a>0) {
            dcol[dii0].r=(dcol[dii0].r+scol[sii].r)/2;
            dcol[dii0].g=(dcol[dii0].g+scol[sii].g)/2;
            dcol[dii0].b=(dcol[dii0].b+scol[sii++].b)/2;
          }else {
            sii++;
          }
          dii0+=kax;
        }
        dii0+=kmx; sii+=siw;
      }
    }else if(mod==-4) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          if(scol[sii].a>0) {
            // This band multiplies the screen term by 10, so results are clamped to 0, and an
            // exact 1 is lowered to 0.99.
            cat=1-(1-dcol[dii0].r)*(1-scol[sii].r)*10f;
            dcol[dii0].r=(cat<0) ? 0 : (cat==1) ? 0.99f : cat;
            cat=1-(1-dcol[dii0].g)*(1-scol[sii].g)*10f;
            dcol[dii0].g=(cat<0) ? 0 : (cat==1) ? 0.99f : cat;
            cat=1-(1-dcol[dii0].b)*(1-scol[sii++].b)*10f;
            dcol[dii0].b=(cat<0) ? 0 : (cat==1) ? 0.99f : cat;
          }else {
            sii++;
          }
          dii0+=kax;
        }
        dii0+=kmx; sii+=siw;
      }
    }else if(mod==-5) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          if(scol[sii].a>0) {
            cat=1-(1-dcol[dii0].r)*(1-scol[sii].r);
            dcol[dii0].r=(cat>0.99f) ? 1 : cat;
            cat=1-(1-dcol[dii0].g)*(1-scol[sii].g);
            dcol[dii0].g=(cat>0.99f) ? 1 : cat;
            cat=1-(1-dcol[dii0].b)*(1-scol[sii++].b);
            dcol[dii0].b=(cat>0.99f) ? 1 : cat;
          }else {
            sii++;
          }
          dii0+=kax;
        }
        dii0+=kmx; sii+=siw;
      }
    }else if(mod==-6) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          // For mod -6 and below the source pixel's own alpha is the blend weight. Values below -6
          // use a multiply blend weighted by that alpha.
          al=scol[sii].a;
          if(al>0) {
            cat=dcol[dii0].r*(1-al)+scol[sii].r*al;
            dcol[dii0].r=(cat>1f) ? 1 : cat;
            cat=dcol[dii0].g*(1-al)+scol[sii].g*al;
            dcol[dii0].g=(cat>1f) ? 1 : cat;
            cat=dcol[dii0].b*(1-al)+scol[sii++].b*al;
            dcol[dii0].b=(cat>1f) ? 1 : cat;
          }else {
            sii++;
          }
          dii0+=kax;
        }
        dii0+=kmx; sii+=siw;
      }
    }else {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          al=scol[sii].a;
          if(al>0) {
            dcol[dii0].r=dcol[dii0].r*(1-(1-scol[sii].r)*al);
            dcol[dii0].g=dcol[dii0].g*(1-(1-scol[sii].g)*al);
            dcol[dii0].b=dcol[dii0].b*(1-(1-scol[sii++].b)*al);
          }else {
            sii++;
          }
          dii0+=kax;
        }
        dii0+=kmx; sii+=siw;
      }
    }
  }

/**
 * Paint the Inplate color [DRAW command]
 * @param dx layer coordinate
 * @param dy layer coordinate
 * @param surface coordinate
 * @param surface coordinate
 * @param w width
 * @param h height
 * @param mod 
 * <pre>
 *     501-?: (c1*(mod-500)+[col]*(600-mod))/100
 *     201-500: (1-(1-c1)*(mod-200)+(1-[col])*(300-mod))*100
 *     101-200: α<0.5  (α+c2)*(α+[col])*100[      hard light
 *              α>0.5   1-(1-α-c2)*(1-α-[col])*100
 *      51-100: α<0.5   α*(α+[col])*100[      normal light
 *              α>0.5   1-(1-α)*(1-[col])*100
 *       1- 50: (c1*(1-mod)+[col]*mod)        Translucent
 *           0: Delete the area specified
 *          -1: paint over
 *          -2: Additional color
 *          -3: Average color
 *          -4: Light [Using a screen print 100%](using specified color intensity data)
 *          -5: Light [Using a screen print 90.01%]
 *          -6: Alpha blend [normal printed blend](using specified transparent)
 * </pre>
 * @param anc
 * <pre>
 *   0             left up
 *   1             left up-left
 *   2             left up-center
 *   1+2           left up-right
 *   4             left center-up
 *   1+4           left center-left
 *   2+4           left center-center
 *   1+2+4         left center-right
 *   8             left down-up
 *   1+8           left down-left
 *   2+8           left down-center
 *   1+2+8         left down-right
 * h :  16 Bit = Horizontal flip
 * v :  32 Bit = up and down flip
 * r :  64 Bit = inverted 90 °(H and v reverse of the center)
 * Copy of ds : source destination data
 * CON(*)  Bit=Only functions even Connection when the high-speed type function
 * </pre>
 * @param cx Clip the left side of the layer coordinates
 * @param cy Clip the upper end of the layer coordinates
 * @param cw Clip the right side of the layer coordinate
 * @param ch Clip the lower end of the layer coordinates
 * @param dcol target image color array
 * @param dcw target image pixel unit width
 * @param dch target image pixel unit height
 * @param scol kukiti color array
 * @param scw kukiti pixel unit width
 * @param sch kukiti Pixel unit height
 * <pre>
 * The entire dew<CON(w*h*dcw*sch) * CON(w*h*scw*dch)
 * Sono tenet<w*h
 * h :16 is greater than 0 bit<Sono tenet + (h*2)
 * v :32 Bit is greater than 0<Sono tenet + (h*2)
 * r :64 bit is greater than 0<Sono tenet + (w*2)
 * </pre>
 */
  public void texomColor(int dx, int dy, int sx, int sy, int w, int h, int mod, int anc,
                  int cx, int cy, int cw, int ch, Color[] dcol, int dcw, int dch,
                        Color[] scol, int scw, int sch) {
    // With bit 64 the placed area is h wide and w high, so the alignment offsets swap width and
    // height.
    if((anc&1)!=0) {
      if((anc&64)!=0) {
        dx-=h;
      }else {
        dx-=w;
      }
    }else if((anc&2)!=0) {
      if((anc&64)!=0) {
        dx-=h/2;
      }else {
        dx-=w/2;
      }
    }
    if((anc&8)!=0) {
      if((anc&64)!=0) {
        dy-=w/2;
      }else {
        dy-=h/2;
      }
    }else if((anc&4)!=0) {
      if((anc&64)!=0) {
        dy-=w;
      }else {
        dy-=h;
      }
    }
    // Bit 0x4000 flips y for destination, clip box and source, for images stored bottom row first.
    if((anc&0x4000)!=0) {
      dy=dch-dy-h; cy=dch-cy-ch; sy=sch-sy-h;
    }
    // Returns early when the area starts past the clip box. The checks below also return when it
    // ends before it, so w and h stay positive.
    if(dx>=(cx+cw) || dy>=(cy+ch)) return;

    if((anc&64)!=0) {
      if(dx<cx) {
        if(dx+h<=cx) return;
        // When clipping the near edge, the source start moves only when the flip keeps source and
        // destination in the same direction. A flipped copy instead loses pixels from the far end
        // of the source.
        if((anc&32)==0) {
          sy+=cx-dx;
        }
        h-=cx-dx;
        dx=cx;
      }
      if(dx+h>cx+cw) {
        if((anc&32)!=0) {
          sy+=dx+h-cx-cw;
        }
        h-=dx+h-cx-cw;
      }
      if(dy<cy) {
        if(dy+w<=cy) return;
        if((anc&0x30)==0x10 || (anc&0x30)==0x20) {
          sx+=cy-dy;
        }
        w-=cy-dy;
        dy=cy;
      }
      if(dy+w>cy+ch) {
        if((anc&0x30)==0 || (anc&0x30)==0x30) {
          sx+=dy+w-cy-ch;
        }
        w-=dy+w-cy-ch;
      }
    }else {
      if(dx<cx) {
        if(dx+w<=cx) return;
        if((anc&0x10)==0) {
          sx+=cx-dx;
        }
        w-=cx-dx;
        dx=cx;
      }
      if(dx+w>cx+cw) {
        if((anc&0x10)!=0) {
          sx+=dx+w-cx-cw;
        }
        w-=dx+w-cx-cw;
      }
      if(dy<cy) {
        if(dy+h<=cy) return;
        if((anc&0x20)==0 ) {
          sy+=cy-dy;
        }
        h-=cy-dy;
        dy=cy;
      }
      if(dy+h>cy+ch) {
        if((anc&0x20)!=0) {
          sy+=dy+h-cy-ch;
        }
        h-=dy+h-cy-ch;
      }
    }
    this.writeColorArray(dx, dy, sx, sy, w, h, mod, anc, dcol, dcw, scol, scw);
  }
  public void texomColor(int dx, int dy, int sx, int sy, int w, int h, int mod, int anc,
                  Color[] dcol, int dcw, int dch, Color[] scol, int scw, int sch) {
    // Clips to the whole destination image.
    this.texomColor(dx, dy, sx, sy, w, h, mod, anc, 0, 0, dcw, dch, dcol, dcw, dch, scol, scw, sch);
  }

/**
 * Paint the Inplate color [DRAW command]
 * @param dx layer coordinate
 * @param dy layer coordinate
 * @param w width
 * @param h height
 * @param mod 
 * <pre>
 *     501-?: (c1*(mod-500)+[col]*(600-mod))/100
 *     201-500: (1-(1-c1)*(mod-200)+(1-[col])*(300-mod))*100
 *     101-200: α<0.5  (α+c2)*(α+[col])*100[      hard light
 *              α>0.5   1-(1-α-c2)*(1-α-[col])*100
 *      51-100: α<0.5   α*(α+[col])*100[      normal light
 *              α>0.5   1-(1-α)*(1-[col])*100
 *       1- 50: (c1*(1-mod)+[col]*mod)        Translucent
 *           0: Delete the area specified
 *          -1: paint over
 *          -2: Additional color
 *          -3: Average color
 *          -4: Light [Using a screen print 100%](using specified color intensity data)
 *          -5: Light [Using a screen print 90.01%]
 *          -6: Alpha blend [normal printed blend](using specified transparent)
 * </pre>
 * @param anc
 * <pre>
 *   0             left up
 *   1             left up-left
 *   2             left up-center
 *   1+2           left up-right
 *   4             left center-up
 *   1+4           left center-left
 *   2+4           left center-center
 *   1+2+4         left center-right
 *   8             left down-up
 *   1+8           left down-left
 *   2+8           left down-center
 *   1+2+8         left down-right
 * h :  16 Bit = Horizontal flip
 * v :  32 Bit = up and down flip
 * r :  64 Bit = inverted 90 °(H and v reverse of the center)
 * Copy of ds : source destination data
 * CON(*)  Bit=Only functions even Connection when the high-speed type function
 * </pre>
 * @param cx Clip the left side of the layer coordinates
 * @param cy Clip the upper end of the layer coordinates
 * @param cw Clip the right side of the layer coordinate
 * @param ch Clip the lower end of the layer coordinates
 * @param dcol target image color array
 * @param dcw target image pixel unit width
 * @param dch target image pixel unit height
 * @param scol color
 * <pre>
 * The entire dew<CON(w*h*dcw*sch) * CON(w*h*scw*dch)
 * Sono tenet<w*h
 * h :16 is greater than 0 bit<Sono tenet + (h*2)
 * v :32 Bit is greater than 0<Sono tenet + (h*2)
 * r :64 bit is greater than 0<Sono tenet + (w*2)
 * </pre>
 */
  public void texomFill(int dx, int dy, int w, int h,
                     int mod, int anc, int cx, int cy, int cw, int ch,
                     Color[] dcol, int dcw, int dch, Color scol) {
    int coe;
    if((anc&1)!=0) {
      if((anc&64)!=0) {
        dx-=h;
      }else {
        dx-=w;
      }
    }else if((anc&2)!=0) {
      if((anc&64)!=0) {
        dx-=h/2;
      }else {
        dx-=w/2;
      }
    }
    if((anc&8)!=0) {
      if((anc&64)!=0) {
        dy-=w/2;
      }else {
        dy-=h/2;
      }
    }else if((anc&4)!=0) {
      if((anc&64)!=0) {
        dy-=w;
      }else {
        dy-=h;
      }
    }
    if((anc&0x4000)!=0) {
      dy=dch-dy-h; cy=dch-cy-ch;
    }
    if(dx>=(cx+cw) || dy>=(cy+ch)) return;

    if((anc&64)!=0) {
      if(dx<cx) {
        if(dx+h<=cx) return;
        h-=cx-dx;
        dx=cx;
      }
      if(dx+h>cx+cw) {
        h-=dx+h-cx-cw;
      }
      if(dy<cy) {
        if(dy+w<=cy) return;
        w-=cy-dy;
        dy=cy;
      }
      if(dy+w>cy+ch) {
        w-=dy+w-cy-ch;
      }
      // A rotated fill only needs its width and height swapped. The fill colour is uniform, so
      // direction does not matter.
      coe=w; w=h; h=coe;
    }else {
      if(dx<cx) {
        if(dx+w<=cx) return;
        w-=cx-dx;
        dx=cx;
      }
      if(dx+w>cx+cw) {
        w-=dx+w-cx-cw;
      }
      if(dy<cy) {
        if(dy+h<=cy) return;
        h-=cy-dy;
        dy=cy;
      }
      if(dy+h>cy+ch) {
        h-=dy+h-cy-ch;
      }
    }
    fillColorArray(dx, dy, w, h, mod, dcol, dcw, scol);
  }
  public void texomFill(int dx, int dy, int w, int h,
                     int mod, int anc, Color[] dcol, int dcw, int dch, Color scol) {
    texomFill(dx, dy, w, h, mod, anc, 0, 0, dcw, dch, dcol, dcw, dch, scol);
  }

/**
 * Inplate color [DRAW command] Calculation of subroutine
 * @param dx target imagelayer X-coordinate
 * @param dy target imagelayer Y-coordinate
 * @param w width
 * @param h height
 * @param mod 
 * <pre>
 *     501-?: (c1*(mod-500)+[col]*(600-mod))/100
 *     201-500: (1-(1-c1)*(mod-200)+(1-[col])*(300-mod))*100
 *     101-200: α<0.5  (α+c2)*(α+[col])*100[      hard light
 *              α>0.5   1-(1-α-c2)*(1-α-[col])*100
 *      51-100: α<0.5   α*(α+[col])*100[      normal light
 *              α>0.5   1-(1-α)*(1-[col])*100
 *       1- 50: (c1*(1-mod)+[col]*mod)        Translucent
 *           0: Delete the area specified
 *          -1: paint over
 *          -2: Additional color
 *          -3: Average color
 *          -4: Light [Using a screen print 100%](using specified color intensity data)
 *          -5: Light [Using a screen print 90.01%]
 *          -6: Alpha blend [normal printed blend](using specified transparent)
 * </pre>
 * @param dcol target image color array
 * @param dcw target image pixel unit width
 * @param scol color
 */
  public void fillColorArray(int dx, int dy, int w, int h, int mod, Color[] dcol, int dcw, Color scol) {
    float al=(float)mod/100;
    float cat;
    int cx; int cy;
    // Fills row by row. akw jumps from the end of one row to the start of the next.
    int dii=dy*dcw+dx;
    int akw=dcw-w;
    if(mod>200) {
      al-=2f;
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          dcol[dii].r=(scol.r-dcol[dii].r)*al+dcol[dii].r;
          dcol[dii].g=(scol.g-dcol[dii].g)*al+dcol[dii].g;
          dcol[dii].b=(scol.b-dcol[dii].b)*al+dcol[dii].b;
          dii++;
        }
        dii+=akw;
      }
    }else if(mod>100) {
      al-=1f;
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          dcol[dii].r=dcol[dii].r*(1-(1-scol.r)*al);
          dcol[dii].g=dcol[dii].g*(1-(1-scol.g)*al);
          dcol[dii].b=dcol[dii].b*(1-(1-scol.b)*al);
          dii++;
        }
        dii+=akw;
      }
    }else if(mod>0) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          cat=dcol[dii].r*(1-al)+scol.r*al;
          dcol[dii].r=(cat>1f) ? 1 : cat;
          cat=dcol[dii].g*(1-al)+scol.g*al;
          dcol[dii].g=(cat>1f) ? 1 : cat;
          cat=dcol[dii].b*(1-al)+scol.b*al;
          dcol[dii].b=(cat>1f) ? 1 : cat;
          dii++;
        }
        dii+=akw;
      }
    }else if(mod==0) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          dcol[dii++]=scol;
        }
        dii+=akw;
      }
    }else if(mod==-2) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          cat=dcol[dii].r+scol.r;
          dcol[dii].r=(cat>1f) ? 1 : cat;
          cat=dcol[dii].g+scol.g;
          dcol[dii].g=(cat>1f) ? 1 : cat;
          cat=dcol[dii].b+scol.b;
          dcol[dii++].b=(cat>1f) ? 1 : cat;
        }
        dii+=akw;
      }
    }else if(mod==-3) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          dcol[dii].r=(dcol[dii].r+scol.r)/2;
          dcol[dii].g=(dcol[dii].g+scol.g)/2;
          dcol[dii].b=(dcol[dii].b+scol.b)/2;
          dii++;
        }
        dii+=akw;
      }
    }else if(mod==-4) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          cat=1-(1-dcol[dii].r)*(1-scol.r)*10f;
          dcol[dii].r=(cat<0) ? 0 : (cat==1) ? 0.99f : cat;
          cat=1-(1-dcol[dii].g)*(1-scol.g)*10f;
          dcol[dii].g=(cat<0) ? 0 : (cat==1) ? 0.99f : cat;
          cat=1-(1-dcol[dii].b)*(1-scol.b)*10f;
          dcol[dii++].b=(cat<0) ? 0 : (cat==1) ? 0.99f : cat;
        }
        dii+=akw;
      }
    }else if(mod==-5) {
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          cat=1-(1-dcol[dii].r)*(1-scol.r);
          dcol[dii].r=(cat>0.99f) ? 1 : cat;
          cat=1-(1-dcol[dii].g)*(1-scol.g);
          dcol[dii].g=(cat>0.99f) ? 1 : cat;
          cat=1-(1-dcol[dii].b)*(1-scol.b);
          dcol[dii++].b=(cat>0.99f) ? 1 : cat;
        }
        dii+=akw;
      }
    }else {
      al=scol.a;
      for(cy=0; cy<h; cy++) {
        for(cx=0; cx<w; cx++) {
          cat=dcol[dii].r*(1-al)+scol.r*al;
          dcol[dii].r=(cat>1f) ? 1 : cat;
          cat=dcol[dii].g*(1-al)+scol.g*al;
          dcol[dii].g=(cat>1f) ? 1 : cat;
          cat=dcol[dii].b*(1-al)+scol.b*al;
          dcol[dii++].b=(cat>1f) ? 1 : cat;
        }
        dii+=akw;
      }
    }
  }
/*  Related to game objects  */

/**
 * Create a GameObject
 * @name 
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param z Z-coordinate drawing position
 * @param anc
 * <pre>
 * Relative position to the parent
 * ABSOLUTE 16384
 * </pre>
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 */
  public void makeGameObject(string name, float x, float y, float z, int anc, GameObject oya, 
                  GameObject[] droray, int st) {
    droray[st]=new GameObject(name);
    // oya must not be null here. makeModel accepts a null parent, but this method does not.
    droray[st].transform.parent=oya.transform;
    setObjectPos(droray[st], x, y, z, (anc&0x4000)!=0);
  }

/**
 * 3Model construction
 * @param name File path designation
 * @param x X-coordinate drawing position
 * @param y Y-coordinate drawing position
 * @param z Z-coordinate drawing position
 * @param anc Option of alignment and as on
 * <pre>
 * CENTER        No option
 * CONNECT       It displays the center to the center
 * In view camera If the parent is uicmter, will Layer 10
 * LAYERFIX      to set the Layer 10
 * ABSOLUTE      Absolute
 * </pre>
 * @param oya Parent object to build
 * @param droray GameObject array to build
 * @param st Array index to be used in the construction
 * @param sz scale
 * @param qa quaternion
 */
  public void makeModel(string name, float x, float y, float z, int anc, GameObject oya, 
                  GameObject[] droray, int st, float sz, Quaternion qa) {
    // Loads a prefab through Resources, so name is a path under a Resources folder without
    // extension.
    GameObject mdl=Resources.Load(name, typeof(GameObject)) as GameObject;
    if(droray==null) {
      droray=new GameObject[1];
      st=0;
    }
    droray[st]=(GameObject)Instantiate(mdl);
    if(oya!=null) droray[st].transform.parent=oya.transform;
    if(sz!=0) {
      mesvec3.x=mesvec3.y=mesvec3.z=sz;
    }
    droray[st].transform.localScale=mesvec3;
    // Without the absolute bit, qa is a world rotation. With it, qa is relative to the parent.
    if((anc&0x4000)==0) {
      droray[st].transform.rotation=qa;
    }else {
      droray[st].transform.localRotation=qa;
    }
    setObjectPos(droray[st], x, y, z, (anc&0x4000)!=0);

    // Layer 10 is applied to the whole model tree, because Unity layers are per object and not
    // inherited.
    if(oya==uicame || (anc&0x8000)!=0) {
      setLayerChild(droray[st], 10);
    }
  }

/**
 * Layers re-setting
 * @param oya Parent object
 * @param lay layer value 0 - 31
 */
  public void setLayerChild(GameObject oya, int lay) {
    int i;
    oya.layer=lay;
    // Depth-first over all descendants. Deep hierarchies recurse once per level.
    int kt=oya.transform.childCount;
    if(kt==0) return;
    for(i=0; i<kt; i++) {
      setLayerChild(oya.transform.GetChild(i).gameObject, lay);
    }
  }

/**
 * RenderQueue re-setting
 * <br>GKmaterialRenderQueue default = 3000
 * <pre>
 * Opacity<br>
 *   Background < Geometry < AlphaTest
 * Transparent<br>
 *   Transparent
 * World (Geometry) < AlphaTest < Overlay
 * UI (Transparent) < Overlay
 * </pre>
 * @param oya Parent object
 * @param que RenderQueue
 */
  public void setQueueChild(GameObject oya, int que) {
    int i;
    if(oya.GetComponent<Renderer>()!=null) {
      // Renderer.material creates a separate material instance for each renderer, so this change
      // does not affect other objects using the same material.
      if(oya.GetComponent<Renderer>().material!=null) {
        oya.GetComponent<Renderer>().material.renderQueue=que;
      }
    }
    int kt=oya.transform.childCount;
    if(kt==0) return;
    for(i=0; i<kt; i++) {
      setQueueChild(oya.transform.GetChild(i).gameObject, que);
    }
  }

/**
 * Processing of animation
 * @param aoni The animator attached to the GameObject
 * @param sw true:Animation function off false:Animation function on
 */
  public void torAnime(GameObject aoni, bool sw) {
    if(aoni==null) return;
    Animator oni=aoni.GetComponent("Animator") as Animator;
    oni.enabled=sw;
  }

/**
 * Special animation traffic
 * @param aoni The animator attached to the GameObject
 * @param sw true:Animation function began false:Animation discontinued
 * @param name Trigger name / bool name
 */
  public void goAnime(GameObject aoni, bool sw, string name) {
    if(aoni==null) return;
    Animator oni=aoni.GetComponent("Animator") as Animator;
    oni.SetBool(name, sw);
  }

/**
 * Suspended animation
 * @param aoni The animator attached to the GameObject
 */
  public void offAnime(GameObject aoni) {
    if(aoni==null) return;
    Animator oni=aoni.GetComponent("Animator") as Animator;
    oni.enabled=false;
    Destroy(oni);
  }


/* 4e  - Import preparation of variable information*/

/**
 * Reading the texture data of PNG
 * This function requires dynamic allocation of Texture2D array of lpTxtPtr
 * @param texray Texture array
 * @param st Texture2D array index to be used
 * @param name File Name
 */
  public void loadPNG(Texture2D[] texray, int st, string name) {
    // Reads the whole file into memory. Texture2D(0,0) is resized by LoadImage to the PNG's size.
    FileStream fs=new FileStream(name, FileMode.Open);
    BinaryReader br=new BinaryReader(fs);
    byte[] bs=br.ReadBytes((int)br.BaseStream.Length);
    // Closing the reader also closes the FileStream. If an exception is thrown before this line,
    // the file stays open.
    br.Close();
    texray[st]=new Texture2D(0, 0);
    texray[st].LoadImage(bs);
  }

/**
 * Canvas file array conversion
 * @param tbuf Data array
 * <pre>
 *  0-3: Unicode  Unsigned 32bit
 *  4-5: Texture pt X  Unsigned 16bit
 *  6-7: Texture pt Y  Unsigned 16bit
 *   8: Texture length X  Unsigned byte
 *   9: Texture length Y  underline
 *  10: Offset X  Signed byte
 *  11: Offset Y  Signed 88
 *  12: x Adjust  Unsigned byte
 * </pre>
 */
  public void tafRead(byte[] tbuf) {
    int i;
    int st=0;
    int zan;

    // Records are 13 bytes, with multi-byte fields big-endian. A trailing partial record is
    // ignored.
    ascPre.tafVolm=tbuf.Length/13;
    tafCode=new int[tafVolm];
    tafTeX=new float[tafVolm];
    tafTeY=new float[tafVolm];
    tafSzX=new float[tafVolm];
    tafSzY=new float[tafVolm];
    tafOfX=new float[tafVolm];
    tafOfY=new float[tafVolm];
    tafXad=new float[tafVolm];
    for(i=0; i<tafVolm; i++) {
      tafCode[i]=(tbuf[st]<<24)+(tbuf[st+1]<<16)+(tbuf[st+2]<<8)+tbuf[st+3];
      tafTeX[i]=(tbuf[st+4]<<8)+(tbuf[st+5]);
      tafTeY[i]=(tbuf[st+6]<<8)+(tbuf[st+7]);
      tafSzX[i]=tbuf[st+8];
      tafSzY[i]=tbuf[st+9];
      // Offsets are stored as signed bytes. Values 128..255 map to -128..-1.
      zan=tbuf[st+10]; tafOfX[i]=(zan>=128) ? zan-256 : zan;
      zan=tbuf[st+11]; tafOfY[i]=(zan>=128) ? zan-256 : zan;
      tafXad[i]=tbuf[st+12];
      st+=13;
    }
    // Sets colour code 0 as the glyph/edge colour pair (focol[0]/focol[1]) and colour code 1 as
    // focol[2]/focol[3].
    focol[0]=makeColor(0x0, 0xff);
    focol[1]=makeColor(0xffffff, 0xff);
    focol[2]=makeColor(0xffffff, 0xff);
    focol[3]=makeColor(0x0, 0xff);
  }

/**
 * U+ 4-byte code to char array index conversion
 * @param cod Character code
 * @return Index
 */
  public int searchFontCode(int cod) {
    // Binary search, so tafCode must be sorted ascending as stored in the glyph file. Returns -1
    // when the code is missing.
    int st=0;
    int ed=tafVolm-1;
    int cu=0;
    while(st<=ed) {
      cu=(st+ed)/2;
      if(cod==tafCode[cu]) {
        return cu;
      }else if(cod<tafCode[cu]) {
        ed=cu-1;
      }else {
        st=cu+1;
      }
    }
    if(st==ed && cod==tafCode[st]) {
      return st;
    }
    return -1;
  }
}
