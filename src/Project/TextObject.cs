/*
 * Holds a text that is wrapped once when constructed and then revealed one character at a time on
 * each Update call, timed with Environment.TickCount. OutputWeight is the delay in ms between
 * characters, and a positive LoopWeight makes the fully shown text start again after that extra
 * pause. Play and Stop set Status, which controls whether the text advances, and Skip shows the
 * whole text at once.
 */
using System;

namespace Project
{
	public class TextObject
	{
		public string Text;
		public string Output;
		public Int32 LineLength;
		public Int32 OutputWeight;
		public Int32 LoopWeight;
		public Boolean Loop;
		
		private Int32 Timestamp;
		private Int32 Count;
		
		public Boolean Status;

		public TextObject(){}
		public TextObject(String InputText, Int32 InputLineLength, Int32 InputWeight, Int32 InputLoopWeight)
		{
			this.Text = InputText;
			this.Output = String.Empty;
			this.LineLength = InputLineLength;
			this.OutputWeight = InputWeight;
			this.LoopWeight = InputLoopWeight;

			if(this.LoopWeight > 0)
				this.Loop = true;
			else this.Loop = false;

			this.Timestamp = 0;
			this.Count = 0;
			
			// Inserts a line break whenever a line would grow past LineLength characters, and an
			// existing break resets the count; with LineLength 3, abcdef becomes abc, a break,
			// then def.
			Int32 L = 0;
			for(Int32 i = 0; i < this.Text.Length; i++)
			{
				L++;
				if(this.Text.Substring(i,1)=="\n")	L = 0;
				if(L > this.LineLength)
				{
					this.Output += "\n";
					L = 1;
				}
				this.Output += this.Text.Substring(i,1);
			}
		}
		
		public void Dispose()
		{
			this.Text = String.Empty;
			this.Output = String.Empty;
			
			this.LineLength = 0;
			this.OutputWeight = 0;
			this.LoopWeight = 0;
			this.Loop = false;
			
			this.Timestamp = 0;
			this.Count = 0;
		}

		public void Play()
		{
			this.Status = true;
		}
		public void Stop()
		{
			this.Status = false;
		}

		public String Update()
		{
			// Output is null only when the parameterless constructor was used.
			if(this.Output == null)
				return String.Empty;

			// first loop 1周目
			String OutPutText = this.Output.Substring(0,this.Count);

			int time = Environment.TickCount;
			// Timestamp 0 with Count 0 marks the first frame, and the first of each loop.
			if(this.Timestamp == 0 && this.Count == 0)
			{
				this.Timestamp = time;
				this.Count = 0;
				this.Play();
			}

			if(this.Status)
			{
				// アニメ再生
				if(time >= this.Timestamp + this.OutputWeight && this.Count < this.Output.Length)
				{
					this.Timestamp = time;
					this.Count++;

					// A line break is never revealed on its own: when the newly revealed character
					// is a break, the character after it is revealed in the same step.
					if(this.Count < this.Output.Length && this.Output.Substring(this.Count-1,1) == "\n") this.Count++;
					OutPutText = this.Output.Substring(0,this.Count);

					// Set Stop
					if(this.Count == this.Output.Length && !this.Loop)
						this.Stop();
				}

				// 再生後処理
				if(this.Loop && time >= this.Timestamp + this.OutputWeight + this.LoopWeight && this.Count == this.Output.Length)
				{
					// Once the text is fully shown, the loop waits OutputWeight plus LoopWeight ms
					// and then shows it again from the start.
					this.Timestamp = 0;
					this.Count = 0;
				}
			}
			
			return OutPutText;
		}
		
		public void Skip()
		{
			// Update reads Count before anything else, so its next call returns the full text, and
			// with Status false it does not advance or loop.
			this.Count = this.Output.Length;
			this.Stop();
		}
	}
}
