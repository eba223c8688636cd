namespace RuleBasedSystemEditor
{
}
