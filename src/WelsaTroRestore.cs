/*
 * Keeps an undo/redo history of byte-array records, each with a rectangle and a compression flag.
 * The public AddBackward pushes onto the backward list, empties the forward list and trims old
 * entries by count and by total size. GetBackwardItem and GetForwardItem move the newest item from
 * one list to the other and return it. Sizes are estimated per item and summed in one running
 * total.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace WelsaTro
{
	public class WelsaTroRestoreItem
	{
		public bool UseCompress;
		public Rectangle Rect;
		public byte[]ByteArray;

		public bool UseFullImage
		{
			get
			{
				// Any negative X makes this true; an X of zero or more gives false.
				if(this.Rect.X>=0)return false;
				return true;
			}
		}

		//データ量計算用。単位はbyte。だいたいこんなもんだろうという感じでサイズ計算。
		public long Size
		{
			get
			{
				// Byte count plus a fixed 25-byte overhead estimate, so a 1000-byte array counts
				// as 1025.
				return this.ByteArray.LongLength+25;
			}
		}

		public WelsaTroRestoreItem(bool UseCompress,Rectangle Rect,byte[]ByteArray)
		{
			this.UseCompress=UseCompress;
			this.Rect=Rect;
			this.ByteArray=ByteArray;
		}
	}


	public class WelsaTroRestore//描画履歴記憶クラス
	{
		/// <summary>
		/// Sum of Size over the items in both lists; moving an item between lists leaves it
		/// unchanged.
		/// </summary>
		private long MySize;//履歴容量
		private long MyMaxSize;//履歴最大容量
		private int MyDeleteCount;//履歴オーバー時に一度に削除する数
		private int MyMaxCount;//最大履歴数
		private List<WelsaTroRestoreItem>MyBackwardList;//戻る用のリスト
		private List<WelsaTroRestoreItem>MyForwardList;//進む用のリスト

		public bool HasBackward
		{
			get
			{
				if(this.MyBackwardList.Count!=0)return true;
				return false;
			}
		}
		public bool HasForward
		{
			get
			{
				if(this.MyForwardList.Count!=0)return true;
				return false;
			}
		}
		
		//履歴容量
		public long Size
		{
			get
			{
				return this.MySize;
			}
		}

		//履歴最大容量
		public long MaxSize
		{
			get
			{
				return this.MyMaxSize;
			}
			set
			{
				this.MyMaxSize=value;
			}
		}

		//最大履歴数
		public int MaxCount
		{
			get
			{
				return this.MyMaxCount;
			}
			set
			{
				// Clamped to at least 1, with DeleteCount kept no larger, so the RemoveRange in
				// AddBackward never asks for more items than the list holds.
				if(value<1)value=1;
				if(this.MyDeleteCount>value)this.MyDeleteCount=value;
				this.MyMaxCount=value;
			}
		}

		//履歴オーバー時に一度に削除する数
		public int DeleteCount
		{
			get
			{
				return this.MyDeleteCount;
			}
			set
			{
				if(value<1)value=1;
				// Enforces the same DeleteCount <= MaxCount rule from the other side.
				if(this.MyMaxCount<value)this.MyMaxCount=value;
				this.MyDeleteCount=value;
			}
		}

		//-----------
		// メソッド
		//-----------
		public WelsaTroRestore()//コンストラクタ
		{
			this.MyBackwardList=new List<WelsaTroRestoreItem>();
			this.MyForwardList=new List<WelsaTroRestoreItem>();
			this.MyMaxSize=100000000;
			this.MyMaxCount=1000;
			this.MyDeleteCount=100;
		}
		
		//進む用のリスト掃除
		private void ClearForwardList()
		{
			if(this.MyForwardList.Count==0)return;

			foreach(WelsaTroRestoreItem i in this.MyForwardList)
			{
				this.MySize-=i.Size;
			}

			this.MyForwardList.Clear();
		}

		//戻る用にAdd
		private void AddBackward(WelsaTroRestoreItem Item)
		{
			
			//--リスト個数の上限に到達したら古い順に削除
			if(this.MyBackwardList.Count>=this.MyMaxCount)
			{
				// With MaxCount 1000 and DeleteCount 100, a full list drops to 900 items before
				// the new one is added.
				for(int i=0;i<this.MyDeleteCount;i++)
				{
					this.MySize-=this.MyBackwardList[i].Size;
				}
				this.MyBackwardList.RemoveRange(0,this.MyDeleteCount);
			}

			//--容量の上限に到達したら満たされるまで削除
			if(this.MySize>=this.MyMaxSize)
			{
				int i=0;
				// Drops the oldest items until under the limit or the list is empty, then adds the
				// new item. With limit 100, items 60 and 50 (110) and a new 40: 60 goes and the
				// total ends at 90.
				while(this.MySize>=this.MyMaxSize&&i<this.MyBackwardList.Count)
				{
					this.MySize-=this.MyBackwardList[i++].Size;
				}
				this.MyBackwardList.RemoveRange(0,i);
			}
			
			this.MySize+=Item.Size;
			this.MyBackwardList.Add(Item);

		}

		//作業リストをリセット
		public void Clear()
		{
			this.MyBackwardList.Clear();
			this.MyForwardList.Clear();
			this.MySize=0;
		}

		//サイズ取り消し
		public void RemoveSize(WelsaTroRestoreItem Item)
		{
			this.MySize-=Item.Size;
		}

		//サイズ追加
		public void AddSize(WelsaTroRestoreItem Item)
		{
			//--容量の上限に到達したら満たされるまで削除
			if(this.MySize>=this.MyMaxSize)
			{
				int i=0;
				while(this.MySize>=this.MyMaxSize&&i<this.MyBackwardList.Count)
				{
					this.MySize-=this.MyBackwardList[i++].Size;
				}
				this.MyBackwardList.RemoveRange(0,i);
			}
			
			this.MySize+=Item.Size;

		}

		//------------
		// パブリック
		//------------

		
		//Backward追加
		public void AddBackward(bool UseCompress,Rectangle Rect,byte[]ByteArray)
		{
			// A new entry discards every redo step.
			this.ClearForwardList();
			this.AddBackward(new WelsaTroRestoreItem(UseCompress,Rect,ByteArray));
		}

		
		//戻る用のリスト取り出し
		public WelsaTroRestoreItem GetBackwardItem()
		{
			// Returns null when empty; the item goes to the forward list for a later redo.
			int n=this.MyBackwardList.Count-1;
			if(n<0)return null;

			WelsaTroRestoreItem Item=this.MyBackwardList[n];
			this.MyBackwardList.RemoveAt(n);

			this.MyForwardList.Add(Item);
			return Item;
		}

		//進む用のリスト取り出し
		public WelsaTroRestoreItem GetForwardItem()
		{
			// Mirror of GetBackwardItem, moving the newest redo item back onto the backward list.
			int n=this.MyForwardList.Count-1;
			if(n<0)return null;

			WelsaTroRestoreItem Item=this.MyForwardList[n];
			this.MyForwardList.RemoveAt(n);

			this.MyBackwardList.Add(Item);
			return Item;
		}
	}
}
