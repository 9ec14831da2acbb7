/*
 * Loads a binary layout resource by name and turns it into Coord entries that hold world positions
 * and lists of locking tiles. Multi-byte values are byte-swapped through Endian. The reader skips
 * two length-prefixed blocks, reads a one-byte coord count, then for each coord reads x, z and
 * layer followed by five lock lists of byte tile indices. load must run before coords is read.
 */
using UnityEngine;
using System.IO;

public class Layout
{
public string name;
public Coord[] coords;
public Layout(string name)
{
this.name = name;
}
public void load(){
TextAsset bindata= (TextAsset)Resources.Load(name);
Stream ms = new MemoryStream(bindata.bytes);
BinaryReader read=new BinaryReader(ms);
uint skiph=Endian.SwapUInt16(read.ReadUInt16());
ms.Seek(skiph,SeekOrigin.Current);
uint skipc=Endian.SwapUInt32(read.ReadUInt32());
ms.Seek(skipc,SeekOrigin.Current);
int cnt=read.ReadByte();
coords=new Coord[cnt];
for(int i=0;i<cnt;i++){
int fileX=Endian.SwapInt16(read.ReadInt16());
int fileZ=Endian.SwapInt16(read.ReadInt16());
int layer=Endian.SwapInt16(read.ReadInt16());
Coord coord=new Coord();
coords[i]=coord;
coord.i=i;
// With fileX 40 and layer 0, x is 40/40 × 2.1 − 15 = −12.9. Each layer lowers y by 1.1.
coord.x=(fileX+layer*6)/40.0f*2.1f-15.0f;
coord.y=-layer*1.1f; 
coord.z=(fileZ-layer*6)/50.0f*3.1f-20.0f;

// Six lock slots are allocated, but the loop fills only the first five, so the sixth stays null.
coord.locks=new Lock[6];
for(int l=0;l<5;l++){
int lc=read.ReadByte();
coord.locks[l]=new Lock();
coord.locks[l].count=lc;
coord.locks[l].tiles=new int[lc];
for(int j=0;j<lc;j++){
coord.locks[l].tiles[j]=read.ReadByte();
}
}
}
read.Close();
ms.Close();
}
public class Lock{
public int count;
public int[] tiles;
}
public class Coord{
public int i;
public float x;
public float y;
public float z;
public Lock[] locks;
}
}
