/*
 * Implements printf and scanf style formatting and parsing for %d, %u, %f and %x specifiers.
 * Tokenize splits a format string into literal runs and '%' specifier tokens. sprintf walks those
 * tokens, formats the args in order and appends each literal. sscanf walks the same tokens over an
 * input string, keeping a cursor: specifiers parse values into args slots, and literals only move
 * the cursor forward by their length. Args are used in token order, one per specifier, so the args
 * array must have a slot or value for each specifier.
 */
using HTLSharp.HtlGUID;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
namespace HTLSharp.HtlString
{
	//--------------------------------------------------------------------------
	public class HtlString
	{
		public bool IsNumeric(string input)
		{
			// Only text that parses as Int32 counts. A sign and surrounding whitespace are
			// allowed, but "12.5", "" and values out of range give false.
			return Int32.TryParse(input, out int n);
		}
		public string NewEmptyString() { return string.Empty; }

		//----------------------------------------------------------------------
		public class HtlToken
		{
			/// <summary>
			/// m_istart and m_iend are the inclusive bounds of the token in the format string.
			/// m_idecimal is the index of its '.', and -1 means not set.
			/// </summary>
			public Int32 m_istart = -1;
			public Int32 m_iend = -1;
			public Int32 m_idecimal = -1;
			public TokenTypes m_enmType = TokenTypes.TCharacter;
			public bool m_blnZeroPad = false;
			public char m_chrType = '\0';
			public char m_chrMod = '\0';
			public char m_chrSigned = '\0';
			public Int32 m_intNumDec = -1;
			/// <summary>
			/// This is the width written between '%' and the letter, and it stays -1 when none is
			/// parsed.
			/// </summary>
			public Int32 m_intDParam = -1;
			public float m_sngFParam = -1.0f;
			/// <summary>
			/// It holds the token's source text, and sprintf replaces it with the formatted value.
			/// </summary>
			public string m_strValue = string.Empty;
		};
		//----------------------------------------------------------------------
		public enum TokenTypes
		{
			TCharacter = 0,
			TInteger = 1,
			TFloat = 2,
			THexadecimal = 3,
			TOctal = 4,
			TString = 5,
			TUnsigned = 6
		}
		//----------------------------------------------------------------------
		protected enum TokenModifiers
		{
			None = 0,
			ShortShort = 1,
			Short = 2,
			Long = 3,
			LongLong = 4
		}
		//----------------------------------------------------------------------
		protected HtlToken GetNextFormatToken(Int32 istart, string format)
		{
			HtlToken tok = new HtlToken();
			Int32 i = 0, flen = format.Length;
			// A '%' that ends the format is a token of its own, as when no letter follows it.
			if(istart+1 >= flen) { tok.m_istart = istart; tok.m_iend = istart; return tok; }
			tok.m_istart = istart;
			// The scan stops at the first u, d, f or x, which sets the token type. An 'l' only
			// sets the modifier and the scan goes on.
			for(i = istart+1; i < flen; i++)
			{
				// "%%" is a literal '%'. Only digits, '.', '-', '+' and the l modifier may stand between
				// '%' and its letter, so any other character ends the scan and the text after it is
				// kept.
				if(format[i] == '%' && i == istart+1) { tok.m_strValue = "%"; tok.m_enmType = TokenTypes.TString; tok.m_iend = i; return tok; }
				if(!Char.IsDigit(format[i]) && ".-+lLuUdDfFxX".IndexOf(format[i]) < 0) { break; }
				// A '0' straight after '%' requests zero padding, so "%05d" sets this.
				if(format[istart+1] == '0') { tok.m_blnZeroPad = true; }
				if(format[i] == '.') { tok.m_idecimal = i; }
				if(Char.IsDigit(format[i])) { }
				if(Char.IsLetter(format[i]))
				{
					if(format[i] == 'l' || format[i] == 'L') { tok.m_chrMod = 'l'; }
					if(format[i] == 'u' || format[i] == 'U') 
					{ 
						// The width is read only when two or more characters stand between '%' and
						// the letter. "%05d" gives 5, while "%5d" leaves -1. A span holding a
						// letter, such as "10l", makes Convert throw FormatException.
						if(i-1 > (istart+1)) 
						{
							string strDParam0 = format.Substring(istart+1, (i-(istart+1)) );
							tok.m_intDParam = Convert.ToInt32(strDParam0);
						}
						// The raw specifier is kept, for example "%05d".
						tok.m_strValue = format.Substring(istart, (i - istart + 1) );
						tok.m_enmType = TokenTypes.TUnsigned;
						tok.m_chrSigned = 'u';
						tok.m_chrType = 'u';
						tok.m_iend = i;
						return tok;
					}
					if(format[i] == 'd' || format[i] == 'D' ) 
					{ 
						if(i-1 > (istart+1)) 
						{
							string strDParam1 = format.Substring(istart+1, (i-(istart+1)) );
							tok.m_intDParam = Convert.ToInt32(strDParam1);
						}
						tok.m_strValue = format.Substring(istart, (i - istart + 1) );
						tok.m_enmType = TokenTypes.TInteger; 
						tok.m_chrSigned = 'd';
						tok.m_chrType = 'd';
						tok.m_iend = i;
						return tok;
					}
					if(format[i] == 'f' || format[i] == 'F' ) 
					{
						if(i-1 > (istart+1)) 
						{
							string strFParam0 = format.Substring(istart+1, (i-(istart+1)) );
							// For "%8.3f" the span "8.3" becomes 8.3 here, and the digits after
							// the '.' give m_intNumDec 3.
							tok.m_sngFParam = Convert.ToSingle(strFParam0);
							// A width with no '.' after it, as in "%10f", leaves m_intNumDec at -1.
							if(tok.m_idecimal >= 0)
							{
								string strIParam0 = format.Substring( tok.m_idecimal + 1, (i-(tok.m_idecimal+1)) );
								tok.m_intNumDec = Convert.ToInt16(strIParam0);
							}
						}
						tok.m_strValue = format.Substring(istart, (i - istart + 1) );
						tok.m_enmType = TokenTypes.TFloat; 
						tok.m_chrType = 'f';
						tok.m_iend = i;
						return tok;
					}
					if(format[i] == 'x' || format[i] == 'X' ) 
					{
						if(i-1 > (istart+1)) 
						{
							// "%04x" gives width 4, and "%4x" is not parsed.
							string strDParam0 = format.Substring(istart+1, (i-(istart+1)) );
							tok.m_intDParam = Convert.ToInt32(strDParam0);
						}
						tok.m_strValue = format.Substring(istart, (i - istart + 1) );
						tok.m_enmType = TokenTypes.THexadecimal; 
						tok.m_chrType = 'x';
						tok.m_iend = i;
						return tok;
					}
				}
			}
			// The token covers only the '%' and keeps type TCharacter with an empty value, so
			// sprintf outputs nothing for it.
			tok.m_iend = istart;
			return tok;
		}
		//----------------------------------------------------------------------
		protected HtlToken GetNextStringLiteralToken(Int32 istart, string format)
		{
			HtlToken tok = new HtlToken();
			Int32 i = 0, flen = format.Length;
			// The loop starts one past istart, so the first character is always part of the
			// literal. The literal runs up to the character before the next '%' or to the end:
			// "ab%d" from 0 gives "ab" with m_iend 1.
			if(istart >= flen) { return tok; }
			tok.m_istart = istart;
			for(i = (istart+1); i < flen; i++)
			{
				if(format[i] == '%') 
				{ 
					string strParam = format.Substring(istart, (i-istart) );
					tok.m_iend = (i-1);
					i = (tok.m_iend + 1);
					tok.m_strValue = strParam;
					tok.m_enmType = TokenTypes.TString;
					return tok;
				}
			}
			string strParam1 = format.Substring(istart, (i-istart) );
			tok.m_iend = (i-1);
			i = (tok.m_iend + 1);
			tok.m_strValue = strParam1;
			tok.m_enmType = TokenTypes.TString;
			return tok;
		}
		//----------------------------------------------------------------------
		protected void Tokenize(ref string format, ref List<HtlToken> arrTokens)
		{
			// Each token begins at the previous m_iend + 1, so the tokens cover the format with no
			// gaps. "x=%05d\n" splits into "x=", "%05d" and "\n". Every token ends at or after its
			// start, so i always moves forward.
			Int32 i = 0, flen = format.Length;
			for(i = 0; i < flen; )
			{
				HtlToken tok;
				if(format[i] == '%') 
				{
					tok = GetNextFormatToken(i, format);
					arrTokens.Add(tok);
					i = tok.m_iend + 1;
				} 
				else 
				{ 
					tok = GetNextStringLiteralToken(i, format);
					arrTokens.Add(tok);
					i = tok.m_iend + 1;
				}
			}
		}
		//----------------------------------------------------------------------
		public void sprintf(ref string strOut, string format, params object[] args)
		{
			List<HtlToken> arrTokens = new List<HtlToken>();
			Tokenize(ref format, ref arrTokens);
			Int32 i = 0, tlen = arrTokens.Count;
			strOut = string.Empty;
			Int32 arg_count = 0;
			for(i = 0; i < tlen; i++)
			{
				HtlToken tok = arrTokens.ElementAt(i);
				// The "D" format accepts only integral arguments and throws FormatException for
				// floating-point ones. With 42 and "%05d" it builds "{0:D5}" and gives "00042".
				// Without the '0' flag the width is ignored.
				if((tok.m_enmType == TokenTypes.TInteger || tok.m_enmType == TokenTypes.TUnsigned) && (tok.m_chrType == 'd' || tok.m_chrType  == 'u') )
				{
					if(tok.m_blnZeroPad) 
					{ 
						string strZPFmt = "{0:D";
						strZPFmt += Convert.ToString(tok.m_intDParam);
						strZPFmt += "}";
						tok.m_strValue = String.Format( strZPFmt, args[arg_count] );
					} 
					else 
					{ 
						tok.m_strValue = String.Format( "{0:D}", args[arg_count] );
					}
					arg_count++;
				}
				if(tok.m_enmType == TokenTypes.TFloat && tok.m_chrType == 'f' )
				{
					string strLazy = "{0:0.";
					// Each decimal adds a '0' after "0.", so "%8.3f" builds "{0:0.000}" and
					// 3.14159 prints "3.142". The separator follows the current culture, while
					// sscanf parses with the invariant culture.
					for(Int32 j = 0; j < tok.m_intNumDec; j++) { strLazy += "0"; }
					strLazy += "}";
					tok.m_strValue = String.Format(strLazy, args[arg_count] );
					arg_count++;
				}
				if(tok.m_enmType == TokenTypes.THexadecimal && tok.m_chrType == 'x' )
				{
					// The hex width becomes the X precision: "%04x" gives "X4", so 255 prints
					// "00FF", always in upper case. An int or uint prints its 32-bit pattern, so -1
					// prints "FFFFFFFF"; with no width parsed, "%X" gives plain "X".
					string strParamFmt = "X";
					if(tok.m_intDParam >= 0) { strParamFmt += Convert.ToString(tok.m_intDParam); }
					Int32 iVal = unchecked((Int32)Convert.ToInt64(args[arg_count]));
					tok.m_strValue = iVal.ToString(strParamFmt);
					arg_count++;
				}
				// Literal tokens add their text, and a "%%" token adds "%". A token that has no
				// args left throws IndexOutOfRangeException on args[arg_count].
				strOut = strOut + tok.m_strValue;
			}
		}
		//----------------------------------------------------------------------
		protected void ExtractInteger(ref string strIn, ref HtlToken tok, ref Int32 cursor, ref object retObj)
		{
			// Reads the run of digits and '.' that starts at the cursor, with a leading '-' for a
			// 'd' token, and moves the cursor past it. A 'd' run is read as Int32 and a 'u' run as
			// UInt32; the conversion throws FormatException if the run is empty or contains '.'.
			Int32 i = 0, j = 0;
			Int32 dpCursor = cursor, cpCursor = cursor;
			j = strIn.Count();
			// For "12ab" at cursor 0 the run is "12", and the cursor ends at 2.
			for(i = dpCursor; i < j; i++)
			{
				if(strIn[i] == '.' || Char.IsDigit(strIn[i]) || (i == dpCursor && strIn[i] == '-' && tok.m_chrSigned == 'd'))
				{
					continue;
				}
				else
				{
					cpCursor = (i-1);
					break;
				}
			}
			// When the run reaches the end of the input, it takes the last character too.
			if(i == j)
			{
				cpCursor = (j-1);
			}
			string strB0 = strIn.Substring(dpCursor, ( (cpCursor - dpCursor) + 1) );
			if(tok.m_chrSigned == 'd') { retObj = Convert.ToInt32(strB0); } else { retObj = Convert.ToUInt32(strB0); }
			cursor = cpCursor + 1;
			return;
		}
		//----------------------------------------------------------------------
		protected void ExtractFloat(ref string strIn, ref HtlToken tok, ref Int32 cursor, ref object retObj)
		{
			// Uses the same scan as ExtractInteger, a leading '-' included, and parses with the
			// invariant culture, so '.' is the decimal point. For example, "3.25abc" gives 3.25
			// and leaves the cursor on 'a'.
			Int32 i = 0, j = 0;
			Int32 dpCursor = cursor, cpCursor = cursor;
			j = strIn.Count();
			for(i = dpCursor; i < j; i++)
			{
				if(strIn[i] == '.' || Char.IsDigit(strIn[i]) || (i == dpCursor && strIn[i] == '-'))
				{
					continue;
				}
				else
				{
					cpCursor = (i-1);
					break;
				}
			}
			if(i == j)
			{
				cpCursor = (j-1);
			}
			string strB0 = strIn.Substring(dpCursor, ( (cpCursor - dpCursor) + 1) );
			retObj = Convert.ToDouble(strB0, CultureInfo.InvariantCulture);
			cursor = cpCursor + 1;
		}
		//----------------------------------------------------------------------
		protected void ExtractHexidecimal(ref string strIn, ref HtlToken tok, ref Int32 cursor, ref object retObj)
		{
			// Takes exactly the format width in characters. "%04x" on "00ff" yields 255 and
			// advances four characters; input shorter than the width makes Substring throw. With no
			// width parsed, the run of hex digits at the cursor is taken.
			Int32 dpCursor = cursor, cpCursor = cursor;
			Int32 i = 0, j = 0;
			j = strIn.Count();
			Int32 intWidth = tok.m_intDParam;
			// For "ff," the width becomes 2.
			if(intWidth < 0) { for(i = dpCursor; i < j && Char.IsAsciiHexDigit(strIn[i]); i++) { } intWidth = i - dpCursor; }
			string strB0 = strIn.Substring(dpCursor, intWidth );
			// Eight hex digits parse as the 32-bit pattern, so "FFFFFFFF" gives -1. More than
			// eight throw OverflowException.
			int hexValue = int.Parse(strB0, System.Globalization.NumberStyles.AllowHexSpecifier);
			retObj = hexValue;
			cursor = dpCursor + intWidth;
		}
		//----------------------------------------------------------------------
		public void sscanf(ref string strIn, string format, ref object[] args)
		{
			List<HtlToken> arrTokens = new List<HtlToken>();
			Tokenize(ref format, ref arrTokens);
			Int32 arg_count = 0;
			Int32 i = 0, tlen = arrTokens.Count;
			Int32 i_dataPointer = 0;
			// With format "x=%d,%f" and input "x=42,3.5", the cursor skips 2, reads 42, skips ","
			// and reads 3.5. Literals are skipped by length and their characters are not compared.
			for(i = 0; i < tlen; i++)
			{
				HtlToken tok = arrTokens.ElementAt(i);
				if((tok.m_enmType == TokenTypes.TInteger || tok.m_enmType == TokenTypes.TUnsigned) && (tok.m_chrType == 'd' || tok.m_chrType  == 'u') )
				{
					ExtractInteger(ref strIn, ref tok, ref i_dataPointer, ref args[arg_count]);
					arg_count++;
				}
				if(tok.m_enmType == TokenTypes.TFloat && tok.m_chrType == 'f' )
				{
					ExtractFloat(ref strIn, ref tok, ref i_dataPointer, ref args[arg_count]);
					arg_count++;
				}
				if(tok.m_enmType == TokenTypes.THexadecimal && tok.m_chrType == 'x' )
				{
					ExtractHexidecimal(ref strIn, ref tok, ref i_dataPointer, ref args[arg_count]);
					arg_count++;
				}
				if(tok.m_enmType == TokenTypes.TString )
				{
					// A "%%" token skips one character, and a bare '%' token skips none.
					i_dataPointer += tok.m_strValue.Length;
				}
			}
		}
		//----------------------------------------------------------------------
	}
	//--------------------------------------------------------------------------
}
