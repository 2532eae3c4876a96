/*
 * Contract for storing and loading game data as an XML string, plus a restore request.
 */
namespace galdelio.data {
    public interface GameDataIOInterface {
        void save(string xml);
        string load();
        void request_restore();
    }
}
