// Stand-in for the remote web server's scripts: each area of scripts is one class implementing IRoutes,
// found by reflection and mapped when ServeurLocal starts.
using Microsoft.AspNetCore.Builder;

namespace Serveur {
    public interface IRoutes {
        void Map(WebApplication app, Base b);
    }
}
