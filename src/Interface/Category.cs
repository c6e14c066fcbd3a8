/*
 * Lists seven grammar categories as an enum.
 */
namespace Scripts.Asalt.Interface
{
    public enum Category
    {
        NOUN,
        ADJECTIVE,
        PRONOUN,
        VERB,
        PREDICATE,
        SUBJECT,
        SENTENCE_SEQ_PARTS
    }
}
