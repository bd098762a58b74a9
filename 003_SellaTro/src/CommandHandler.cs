/*
 * Base for commands that each run once and report an Error.
 */
namespace SellaTro
{
    abstract class CommandHandler
    {
        public abstract Error Handle();
    }
}
