namespace Cyvidor.Elvalin.AI
{
}
