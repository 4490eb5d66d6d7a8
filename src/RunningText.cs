/*
 * Types the label's text out one character per step. It then scrolls the text away, dropping the
 * first character and appending two spaces per step, and restarts once every character is gone.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a label will make it display an animated, typewriter-like text.
/// </summary>

[RequireComponent(typeof(UILabel))]
public class RunningText : MonoBehaviour
{
	public int charsPerSecond = 10;

    char mSpase = ' ';
    float delay = 0.1f;

	UILabel mLabel;
	string mText;
	string mSpaces = "";

    int mOffset = 0;
    int mStartOffset = 0;
    float mNextChar = 0f;

    void Start()
    {
        if (mLabel == null)
        {
            mLabel = GetComponent<UILabel>();
            mLabel.supportEncoding = false;
            mLabel.symbolStyle = NGUIText.SymbolStyle.None;
            mText = mLabel.processedText;
        }

        mSpaces = "";

        // A charsPerSecond of 10 gives a 0.1 s step. A value of 0 gives an infinite delay, so
        // after the first character nothing more appears.
        delay = 1f / charsPerSecond;
    }

    void Update()
    {
        if (mOffset < mText.Length)
        {
            if (mNextChar <= RealTime.time)
            {
                mNextChar = RealTime.time + delay;
                mLabel.text = mText.Substring(0, ++mOffset);
            }
        }
        else if (mStartOffset < mText.Length)
        {
            if (mNextChar <= RealTime.time)
            {
                mSpaces += mSpase;
                mSpaces += mSpase;

                mNextChar = RealTime.time + delay;
                // Shows the text from mStartOffset to the end plus the spaces. RealTime keeps this
                // running even when timeScale is zero.
                mLabel.text = mText.Substring(++mStartOffset, mOffset - mStartOffset) + mSpaces;
            }
        }
        else
        {
            mOffset = mStartOffset = 0;
            mSpaces = "";
        }
    }
}
