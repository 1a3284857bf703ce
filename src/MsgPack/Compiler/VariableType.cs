/*
 * Tells whether a compiled variable is a local or a method argument.
 */
using MsgPack;


namespace MsgPack.Compiler
{
	public enum VariableType
	{
		Local,
		Arg
	}
}
