/*
 * The plain interface reports duplicable by default. The generic form adds copying from a source
 * of type T.
 */
namespace Timberborn.DuplicationSystem
{
	public interface IDuplicable
	{
		bool IsDuplicable => true;
	}

	public interface IDuplicable<T> : IDuplicable
	{
		void DuplicateFrom(T source);
	}
}
